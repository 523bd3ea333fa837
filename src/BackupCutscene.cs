using UnityEngine;

/// <summary>
/// Short pause while the chosen backup vehicle is called. The timer ends the scene and control
/// passes to BackupRide.
/// </summary>
public class BackupCutscene : LevelState {
    float _duration;
    bool _complete;
    Timer _cutsceneTimer;

    public BackupCutscene(GameManager input) {
        _duration = 2f;
        input.ShowEmptyScreen();
        SetUpTimer();
    }
    public override void Init() {
        base.Init();
    }
    public override LevelState UpdateState(GameManager input) {
        if(_complete) {
            LevelState newState = new BackupRide(input);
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
        _cutsceneTimer.SetTimeLimit = _duration;
        _cutsceneTimer.StartTimer();
    }

    void CutsceneEnd() {
        _complete = true;
        _cutsceneTimer.Reset();
    }

    protected override void Dispose() {
    }
}
