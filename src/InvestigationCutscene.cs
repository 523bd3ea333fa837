/*
 * Runs a two-second cutscene before the Investigation state. The truck is stopped and its controls
 * removed, traffic is despawned and both spawners are disabled. An idle copy of the driver then
 * stands beside the truck facing the level target while the camera follows it. UpdateState ticks
 * the timer until CutsceneEnd sets the completion flag, and the call after that returns a new
 * Investigation.
 */
using UnityEngine;

public class InvestigationCutscene : LevelState {
    float _duration;
    bool _complete;
    Timer _cutsceneTimer;
    GameObject _character;

    public InvestigationCutscene(GameManager input) {
        _duration = 2f;
        input.ShowEmptyScreen();
        DisablePlayerVehicle(input);
        PlaceIdleCharacter(input);
        SetUpTimer();
        // Must follow PlaceIdleCharacter, which creates _character and also picks the camera mode.
        SetUpCamera(_character.transform);
        input.levelOut.carSpawner.DespawnAll();

        input.levelOut.pedestrianSpawner.enabled = false;
        input.levelOut.carSpawner.enabled = false;
    }
    public override void Init() {
        base.Init();
    }
    public override LevelState UpdateState(GameManager input) {
        if(_complete) {
            LevelState newState = new Investigation(input);
            Dispose();
            return newState;
        } else {
            _cutsceneTimer.Tick();
        }

        return this;
    }

    void DisablePlayerVehicle(GameManager input) {
        // Velocity is zeroed and drag raised to 100 so remaining motion dies out quickly. The
        // input adapter is destroyed rather than disabled, and the Truck component is turned off.
        input.player.rigidbody.velocity = Vector3.zero;
        input.player.rigidbody.drag = 100f;
        GameObject.Destroy(input.player.GetComponent<MobileControllerAdapter>());
        input.player.GetComponent<Truck>().enabled = false;
    }

    void SetUpTimer() {
        _cutsceneTimer = new Timer();
        _cutsceneTimer.onTimeUp += CutsceneEnd;
        _cutsceneTimer.SetTimeLimit = _duration;
        _cutsceneTimer.StartTimer();
    }
    
    void SetUpCamera(Transform target) {
        Camera.main.transform.parent.GetComponent<GoatCamera>().smoothCamera = true;
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
    }

    void PlaceIdleCharacter(GameManager input) {
        Vector3 placePosition;
        Transform look = input.target;
        Vector3 driverDoorPosition = input.player.GetComponent<Truck>().driverDoor.position;
        Vector3 farLeftSidePosition = input.player.position;
        farLeftSidePosition += input.player.right * -1.5f;
        
        float distanceToDriver = Vector3.Distance(driverDoorPosition, look.position);
        float distanceToLeft = Vector3.Distance(farLeftSidePosition, look.position);

        // The character stands at whichever of two spots is nearer the target, with the camera
        // side chosen to match: the driver door, or a point 1.5 units left of the truck. On a tie
        // the left point wins. Example: door 8 units from the target and left point 10 units away
        // gives the door and ThirdPersonCloseLeft.
        if(distanceToLeft > distanceToDriver) {
            placePosition = driverDoorPosition;
            Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonCloseLeft;
        } else {
            placePosition = farLeftSidePosition;
            Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonCloseRight;
        }
        
        _character  = GameObject.Instantiate(input.player.GetComponent<Truck>().driver) as GameObject;
        _character.transform.position = placePosition;
        _character.GetComponent<Animation>().clip = _character.GetComponent<Animation>().GetClip("maleIdle");
        _character.GetComponent<Animation>().Play();
        _character.transform.LookAt(look);
    }

    void CutsceneEnd() {
        _complete = true;
        _cutsceneTimer.Reset();
    }

    protected override void Dispose() {
    }
}
