/*
 * Runs the clue-observation stage of a level and waits for the player to pick backup. It puts a
 * clickable 3D marker on transforms tagged "Clue" under the level target, shows the observe screen
 * and points a top-down camera at the target. Clicking a marker toggles a close camera and its
 * description. The first score-increase event from the ScoreController counts as the choice. The
 * next UpdateState then picks the following state from the player's type, and Dispose
 * unsubscribes, destroys the markers and resets the description UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class Investigation : LevelState{
    List<Marker3D> _markers;

    ScoringObjectType _rightAnswerType;
    ScoringObjectType _playerAnswerType;
    bool _backupSelected = false;

    public Investigation(GameManager input) {
        _markers = new List<Marker3D>();
        input.ShowObserveScreen();
        MarkClues(input);
        SetUpCamera(input.target);
        ScoreController.instance.scoreIncEvent += OnBackupSelected;
        Debug.Log("Investigation > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
    }

    public override void Init() {
        base.Init();
    }

    /// <summary>
    /// For a Police player the result is Success when the level's correctAnswer list holds the
    /// current player type, and Failure with a reason otherwise. Any other player type moves on to
    /// BackupCutscene. Dispose runs after the next state is constructed.
    /// </summary>
    public override LevelState UpdateState(GameManager input) {
        if(_backupSelected) {
            LevelState newLevelState;
            if(input.levelIn.GetCurrentLevel().spawnController.GetPlayerType == PlayerEnum.Police) {
                if(IsBackupCorrect(input)) {
                    newLevelState = new Success(input);
                } else {
                    input.SetFailReason("Sorry, but you cant help here");
                    newLevelState = new Failure(input);
                }
                Dispose();
                return newLevelState;
            } else {
                newLevelState = new BackupCutscene(input);
                Dispose();
                return newLevelState;
            }
        }
        return this;
    }

    /// <summary>
    /// Linear scan; an empty correctAnswer list yields false.
    /// </summary>
    bool IsBackupCorrect(GameManager input) {
        foreach(PlayerEnum answer in input.levelIn.GetCurrentLevel().correctAnswer) {
            if(answer == input.levelIn.GetCurrentLevel().spawnController.GetPlayerType) {
                return true;
            }
        }
        return false;
    }

    void MarkClues(GameManager input) {
        List<Transform> cluesTransform = FindCluesTransformByTag(input.target);
        if(cluesTransform != null) {
            Debug.Log("Clues have: " + cluesTransform.Count);

            foreach (Transform clue in cluesTransform) {
                CreateMarkerFor(clue, input.uiManager.clueMarker);
            }
        }
    }

    /// <summary>
    /// Depth-first search over children. A tagged element is collected but its own children are not
    /// searched, while untagged elements with children are recursed into. Example: target &gt;
    /// A(Clue) &gt; B(Clue) and target &gt; C &gt; D(Clue) yield A and D.
    /// </summary>
    List<Transform> FindCluesTransformByTag(Transform parent) {
        List<Transform> cluesFromLocation = new List<Transform>();

        for(int i = 0; i < parent.childCount; i++) {
            Transform element = parent.GetChild(i);
            if(element.tag == "Clue") {
                cluesFromLocation.Add(element);
            } else {
                if(element.childCount > 0) {
                    cluesFromLocation.AddRange(FindCluesTransformByTag(element));
                }
            }
        }
        return cluesFromLocation;
    }

    /// <summary>
    /// Each marker is added under the UI screen at index 7 and takes its description from the
    /// clue's ClueInfo component, so every clue needs one. The marker's click event is routed to
    /// MarkerSelected.
    /// </summary>
    void CreateMarkerFor(Transform targetTransform, Marker3D customMarkerPrefab = null) {
        GameObject markerObject = NGUITools.AddChild(GameRoot.Game.uiManager.Screens[7].stateOn, customMarkerPrefab.gameObject);
        Marker3D marker = markerObject.GetComponent<Marker3D>();
        marker.targetTransform = targetTransform;
        _markers.Add(marker);
        _markers[_markers.Count-1].GetComponent<GoatCameraTarget>().ClickEvent += MarkerSelected;
        _markers[_markers.Count - 1].GetComponent<GoatCameraTarget>().description = targetTransform.GetComponent<ClueInfo>().description;
    }

    /// <summary>
    /// Walks every marker so that at most one stays selected. The clicked marker toggles between
    /// the close clue view with its description shown and the top-down view of the level target.
    /// All other markers are switched off. The match is a reference comparison against the clicked
    /// object.
    /// </summary>
    void MarkerSelected(object marker) {
        for(int i = 0; i < _markers.Count; i++) {
            GoatCameraTarget tempMarker = _markers[i].GetComponent<GoatCameraTarget>();

            if(tempMarker == marker && tempMarker.selected == false) {
                tempMarker.Switch(true);
                GameRoot.Game.uiManager.description.gameObject.SetActive(true);
                GameRoot.Game.uiManager.SetDescriptionLabel(tempMarker.description);
                Camera.main.transform.parent.GetComponent<GoatCamera>().target = tempMarker.GetComponent<Marker3D>().targetTransform;
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ClueClose;

            } else if(tempMarker == marker && tempMarker.selected == true) {
                tempMarker.Switch(false);
                GameRoot.Game.uiManager.SetDescriptionLabel(GameRoot.Game.target.name);
                GameRoot.Game.uiManager.description.gameObject.SetActive(false);
                SetUpCamera(GameRoot.Game.target);

            } else {
                tempMarker.Switch(false);
            }
        }
    }

    void SetUpCamera(Transform target) {
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDown;
    }

    /// <summary>
    /// Any score increase counts as the player's choice; the scored type is stored.
    /// </summary>
    void OnBackupSelected(ScoringObjectType scoreType) {
        _playerAnswerType = scoreType;
        _backupSelected = true;
    }

    protected override void Dispose() {
        ScoreController.instance.scoreIncEvent -= OnBackupSelected;
        _backupSelected = false;
        for(int i = 0; i < _markers.Count; i++ ) {
            GameObject.Destroy(_markers[i].gameObject);
        }
        _markers = null;
        GameRoot.Game.uiManager.SetDescriptionLabel(GameRoot.Game.target.name);
        GameRoot.Game.uiManager.description.gameObject.SetActive(false);
    }

}
