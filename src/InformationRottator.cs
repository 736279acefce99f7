/*
 * Clears three public strings, creates an empty string queue and, at Start, subscribes its handler
 * to the OnObjectiveCompleted event on SceneManager.Mission, so that handler receives each
 * Objectives instance reported there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class InformationRottator : MonoBehaviour {
    private Queue<string> queueList;
    public string string_one, string_two, string_three;
    // Use this for initialization
    void Start() {
        string_one = string_two = string_three = string.Empty;
        queueList = new Queue<string>();
        SceneManager.Mission.OnObjectiveCompleted += HandleSceneManagerMissionOnObjectiveCompleted;
    }
    // Update is called once per frame
    void Update() {

    }

    void HandleSceneManagerMissionOnObjectiveCompleted(Objectives _obj) {
    }
}
