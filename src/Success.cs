/*
 * Scores a completed level and records the result. After disposing the level output it reads hit
 * counts and penalty points from the ScoreController and computes a mission score. It then stores
 * every figure in player prefs and marks the level complete and the next level id available.
 * UpdateState then returns this same state on every call.
 */
using UnityEngine;

public class Success : LevelState {

    public Success(GameManager input) {
        input.levelOut.Dispose();

        int pedestriansHit = ScoreController.instance.CountObjectsByType(ScoringObjectType.Pedestrian);
        int carsHit = ScoreController.instance.CountObjectsByType(ScoringObjectType.Car);
        int pedestrianHitsPoints = ScoreController.instance.PointsByType(ScoringObjectType.Pedestrian);
        int carHitsPoints = ScoreController.instance.PointsByType(ScoringObjectType.Car);
        float missionTime = PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.timeSpent, 0f);
        int missionPoints = 0;

        // Base points by difficulty are 1000, 1500 or 3000, with 1500 for any other value.
        switch (input.levelIn.GetCurrentLevel().info.difficult) {
            case DifficultType.Easy:
                missionPoints = 1000;
                break;
            case DifficultType.Medium:
                missionPoints = 1500;
                break;
            case DifficultType.Hard:
                missionPoints = 3000;
                break;
            default:
                missionPoints = 1500;
                break;
        }


        int timeSpentPoints = 0;
        // The time bonus is a third of the base points, taken with integer division before the
        // ceiling, so 1000 gives 333, 1500 gives 500 and 3000 gives 1000. It is paid only when the
        // saved time spent is under 1.5 times the level's time limit.
        if(missionTime  < input.levelIn.GetCurrentLevel().info.timeLimit * 1.5f) { 
            timeSpentPoints = Mathf.CeilToInt(missionPoints / 3);
        }

        // Example: Medium, a 60-second limit and 80 seconds spent, with 200 pedestrian and 100 car
        // points, gives 500 + 1500 - 200 - 100 = 1700.
        int totalScorePoints = timeSpentPoints + missionPoints - pedestrianHitsPoints - carHitsPoints;

        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.pedestriansHit, pedestriansHit);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.carsHit, carsHit);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.pedestriansHitPoints, pedestrianHitsPoints);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.carsHitPoints, carHitsPoints);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.timeSpentPoints, timeSpentPoints);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.missionPoints, missionPoints);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.totalScorePoints, totalScorePoints);
        PlayerPrefsExt.SavePrefs();

        SaveLoader.SaveLevelPoints(input.levelIn.GetCurrentLevel().info.id, totalScorePoints);
        SaveLoader.SaveLevelStatus(input.levelIn.GetCurrentLevel().info.id, CourseStatus.complete);
        SaveLoader.SaveLevelStatus(input.levelIn.GetCurrentLevel().info.id + 1, CourseStatus.available);

        input.GameComplete();
    }

    public override void Init() {
        base.Init();
    }

    public override LevelState UpdateState(GameManager input) {
        return this;
    }

    protected override void Dispose() {
    }
}
