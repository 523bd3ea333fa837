/*
 * Plays a short cutscene and then switches the game to the Freeride state. A copy of the truck's
 * driver runs from a point ten units to the truck's right toward the driver door, while the camera
 * frames the truck from the front. The constructor builds the scene and starts a two-second timer,
 * and UpdateState ticks that timer on each call. Once onTimeUp has run CutsceneEnd, the next call
 * pushes the truck downward and hands over a new Freeride.
 */
using UnityEngine;

public class FreerideCutscene : LevelState {
    float _duration;
    bool _complete;
    Timer _cutsceneTimer;
    GameObject _character;

    public FreerideCutscene(GameManager input) {
        _duration = 3f;
        input.ShowEmptyScreen();
        PlaceIdleCharacter(input);
        SetUpTimer();
        SetUpCamera(input.player);
    }
    public override void Init() {
        base.Init();
    }
    public override LevelState UpdateState(GameManager input) {
        if(_complete) {
            input.player.rigidbody.AddForce(Vector3.up * -10f);
            LevelState newState = new Freeride(input);
            Dispose();
            return newState;
        } else {
            _cutsceneTimer.Tick();
        }

        return this;
    }

    void SetUpTimer() {
        _cutsceneTimer = new Timer();
        _cutsceneTimer.onTimeUp += CutsceneEnd;
        _cutsceneTimer.SetTimeLimit = 2f;
        _cutsceneTimer.StartTimer();
    }
    
    void SetUpCamera(Transform target) {
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.FrontViewClose;
    }

    void PlaceIdleCharacter(GameManager input) {
        Vector3 placePosition = input.player.position;
        placePosition += input.player.right * 10f;

        Transform driverDoor = input.player.GetComponent<Truck>().driverDoor;
        // The door is moved to the spawn point's height, so the run toward it and the LookAt stay
        // level.
        driverDoor.position = new Vector3(driverDoor.position.x, placePosition.y, driverDoor.position.z);

        _character = GameObject.Instantiate(input.player.GetComponent<Truck>().driver) as GameObject;
        _character.transform.position = placePosition;
        _character.GetComponent<Animation>().clip = _character.GetComponent<Animation>().GetClip("maleRun");
        _character.GetComponent<Animation>().Play();
        _character.transform.LookAt(driverDoor);

        // The move lasts two seconds, the same limit SetUpTimer gives the timer.
        iTween.MoveTo(_character, iTween.Hash(
            "position", driverDoor,
            "time", 2,
            "easeType", iTween.EaseType.linear
            ));
    }

    void CutsceneEnd() {
        _complete = true;
        _cutsceneTimer.Reset();
        GameObject.Destroy(_character);
    }

    protected override void Dispose() {
    }
}
