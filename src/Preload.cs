/*
 * Builds the level's runtime setup when the level output holds the current level. It shows the
 * loading screen, spawns the Police player and the target, and starts the weather. It also parks
 * the minimap under the first UI screen, sizes and centres the traffic and pedestrian spawners,
 * prepares ads and reports the game loaded. UpdateState waits for gameLoaded, gives the player a
 * downward velocity and returns a Briefing. If the check fails, only an error is logged and no
 * setup is done.
 */
using UnityEngine;

public class Preload : LevelState {

    public Preload(GameManager input) {
        if(input.levelOut.CheckLevelPersist(input.levelIn.GetCurrentLevel().info)) {
            input.ShowLoading();
            // SetupPlayer must run first, because the weather and both spawners take input.player
            // as their target or center.
            SetupPlayer(input);
            SetupTarget(input);
            SetupWeather(input);
            SetupMinimap(input);
            SetupNavigationAI(input);
            GameRoot.Ads.PrepareAds();
            input.GameLoaded();

            Debug.Log("Preload > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
        } else {
            Debug.LogError("Preload > LevelOutput NotFound!");
        }
    }

    public override LevelState UpdateState(GameManager input) {
        if(input.gameLoaded) {
            input.player.rigidbody.velocity = Vector3.up * -5f;
            return new Briefing(input);
        }
        return this;
    }

    void SetupPlayer(GameManager input) {
        input.levelIn.GetCurrentLevel().spawnController.SelectPlayerByType(PlayerEnum.Police);
        Transform player = input.levelOut.InitPlayer(input.levelIn.GetCurrentLevel().spawnController.GetPlayer);
        input.SetPlayer(player);
    }

    void SetupTarget(GameManager input) {
        Transform target = input.levelOut.InitTarget(input.levelIn.GetCurrentLevel().spawnController.GetTarget);
        input.SetTarget(target);
    }

    void SetupMinimap(GameManager input) {
        input.minimap = NJGMap.instance.transform;
        input.minimap.parent = input.uiManager.Screens[0].stateOn.transform;
        input.minimap.gameObject.SetActive(false);
    }

    void SetupWeather(GameManager input) {
        WeatherManager.instance.SetWeather(input.levelIn.GetCurrentLevel().info.weather);
        WeatherManager.instance.PlayWeather();
        WeatherManager.instance.SetTarget = input.player.gameObject;
    }

    void SetupNavigationAI(GameManager input) {
        int count = 10;
        // Both spawners get the same cap: 10 for Easy, 20 for Medium, 25 for Hard, and 10 for any
        // other value.
        switch(input.levelIn.GetCurrentLevel().info.difficult) {
            case DifficultType.Easy:
                count = 10;
                break;
            case DifficultType.Medium:
                count = 20;
                break;
            case DifficultType.Hard:
                count = 25;
                break;
        }

        input.levelOut.pedestrianSpawner.maxSpawnAmount = count;
        input.levelOut.carSpawner.maxSpawnAmount = count;

        input.levelOut.pedestrianSpawner.spawnCenter = input.player;
        input.levelOut.carSpawner.spawnCenter = input.player;
    }


    public override void SwitchState() {
        base.SwitchState();
    }



    protected override void Dispose() {
    }
}
