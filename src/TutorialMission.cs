using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System;

/// <summary>
/// This class contains a tutorial mission information and operations.
/// </summary>
[Serializable]
public class TutorialMission {
    /// <summary>
    /// Contains the text for the game tutorial.
    /// </summary>
    [SerializeField, TextArea(2, 5)] private string Speech;

    /// <summary>
    /// Is the image of the character who speaks.
    /// </summary>
    [SerializeField] private Sprite SpriteTalker;

    /// <summary>
    /// Contains all the mission tasks.
    /// </summary>
    [SerializeField] private CheckList List;

    private bool IsComplete;
    private int IndexMission;
    private TutorialMission[] AllMissions;

    public static event UnityAction OnMissionComplete;

    /// <summary>
    /// Get or set the speech.
    /// </summary>
    public string speech { get { return Speech; } set { Speech = value; } }
    public Sprite spriteTalker { get { return SpriteTalker; } }
    public CheckList list { get { return List; } }

    /// <summary>
    /// Determines whether the current mission is completed.
    /// </summary>
    public bool isComplete { get { return IsComplete; } }
    public int indexMission { get { return IndexMission; } }

    public void SetMission(DialogBox dbox) {
        dbox.dialogSprite = SpriteTalker;
    }

    /// <summary>
    /// Complete the game mission.
    /// </summary>
    public void Complete() {
        IsComplete = true;
    }

    /// <summary>
    /// Initializes a list.
    /// </summary>
    /// <param name="allMissions">To initialize the list, it is needed to have the complete list of missions.</param>
    public void Initialize(TutorialMission[] allMissions) {
        // Position by reference in the array; Equals is not overridden, so this is -1 if this
        // mission is not in allMissions. It is compared with TutorialManager.currentMission.
        IndexMission = Array.IndexOf(allMissions, this);
        AllMissions = allMissions;
        List.Initialize(IndexMission, allMissions);
        // Each call adds another handler to the static event, so call Initialize once per mission
        // or TutorialEvent runs more than once per event.
        TutorialManager.OnTutorialEvent += TutorialEvent;
    }

    /// <summary>
    /// Unsubscribes from the static tutorial event when its manager is destroyed.
    /// </summary>
    public void Release() {
        TutorialManager.OnTutorialEvent -= TutorialEvent;
    }

    /// <summary>
    /// Complete mission.
    /// </summary>
    private void TutorialEvent() {
        // Every subscribed mission hears the event, so each one acts only if it is the current
        // mission and its list is complete.
        if (IndexMission == TutorialManager.currentMission && List.allTaskComplete) {
            Complete();
            CallCompleteEvent();
        }
    }

    private void CallCompleteEvent() {
        // The event is null when nothing has subscribed.
        if (OnMissionComplete != null) {
            OnMissionComplete();
        }
    }
}

/// <summary>
/// Contains all the mission tasks.
/// </summary>
[Serializable]
public sealed class CheckList {
    /// <summary>
    /// Contains all individual tasks.
    /// </summary>
    [SerializeField] private Task[] Tasks;

    private TutorialMission[] TMissions;
    private int MIndex;
    private bool AllTaskComplete;

    public int Length { get { return Tasks.Length; } }

    /// <summary>
    /// Gets all buttons in tasks.
    /// </summary>
    public Button[] taskButtons {
        // Builds a new array on every read. Entries are null for tasks that have no button.
        get {
            List<Button> taskButtons = new List<Button>();

            for (int i = 0; i < Tasks.Length; i++) {
                taskButtons.Add(Tasks[i].button);
            }

            return taskButtons.ToArray();
        }
    }

    /// <summary>
    /// Gets a task by index.
    /// </summary>
    /// <param name="index">The index of the task</param>
    public Task this[int index] {
        get {
            return Tasks[index];
        }
    }

    /// <summary>
    /// Determines whether all tasks are completed.
    /// </summary>
    public bool allTaskComplete { get { return AllTaskComplete; } }

    /// <summary>
    /// Completes all tasks.
    /// </summary>
    public void CompleteAllTask() {
        AllTaskComplete = true;
    }

    public void Initialize(int MissionIndex, TutorialMission[] AllMissions) {
        MIndex = MissionIndex;
        TMissions = AllMissions;

        foreach (Task task in Tasks) {
            task.Initialize(Tasks, MissionIndex, AllMissions, this);
        }
    }
}

/// <summary>
///  Individual task.
/// </summary>
[Serializable]
public sealed class Task {
    [SerializeField] private Button Button;

    [SerializeField] private bool Check;

    [SerializeField] private GameObject ObjectReciver;

    [SerializeField] private string Message;

    private Task[] AllTasks;
    private int Index;
    private int IndexM;
    private TutorialMission[] AllMissions;
    private CheckList TasksL;

    /// <summary>
    /// Gets task's button.
    /// </summary>
    public Button button { get { return Button; } }

    /// <summary>
    /// Determines whether the task was checked.
    /// </summary>
    public bool check { get { return Check; } }

    /// <summary>
    /// Gets the game object with the method to be used.
    /// </summary>
    public GameObject objectReciver { get { return ObjectReciver; } }
    public string message { get { return Message; } }
    public int taskIndex { get { return Index; } }
    public int missionIndex { get { return IndexM; } }

    public void Initialize(Task[] allTasks, int indexM, TutorialMission[] allMissions, CheckList list) {
        AllTasks = allTasks;
        IndexM = indexM;
        AllMissions = allMissions;
        TasksL = list;
        // Position by reference in the mission's task array. SetCheck compares it with
        // TutorialManager.currentTask.
        Index = Array.IndexOf(allTasks, this);

        // The button is optional. A task without one cannot be checked by a click.
        if (Button) {
            Button.onClick.AddListener(SetCheck);
        }

        if (ObjectReciver) {
            // Message is the method name that SendMessage calls on the receiver, with this task as
            // the argument. Unity logs an error if no component has that method.
            ObjectReciver.SendMessage(Message, this);
        }
    }

    /// <summary>
    /// Sets indicator.
    /// </summary>
    private void SetCheck() {
        // Only presses on the current mission count, and only for the current task or a later one.
        if (Index >= TutorialManager.currentTask && IndexM == TutorialManager.currentMission) {
            // Pressing the last task, once the earlier task is checked and the previous mission is
            // complete, marks the whole list complete and resets the task counter to 0.
            if (Index >= AllTasks.Length - 1 && (Index == 0 || AllTasks[Index - 1].check) &&
                (IndexM == 0 || AllMissions[IndexM - 1].isComplete)) {
                TasksL.CompleteAllTask();
                TutorialManager.currentTask = 0;
            }

            // The first mission has no earlier mission to wait for. Later missions need the
            // previous mission completed, as checked below.
            if (IndexM == 0) {
                // The first task has no predecessor to check. In a one-task list the counter stays
                // at 0.
                if (Index == 0) {
                    Check = true;
                    if (Index >= AllTasks.Length - 1) {
                        TutorialManager.currentTask = 0;
                    }
                    else {
                        TutorialManager.currentTask++;
                    }
                    TutorialManager.CallMissionAndTaskEvent(TutorialManager.currentMission, TutorialManager.currentTask);
                }

                else if (AllTasks[Index - 1].check) {
                    Check = true;

                    // After the last task the counter goes back to 0, and no mission-and-task
                    // event is raised here.
                    if (Index < AllTasks.Length - 1)
                    {
                        TutorialManager.currentTask++;
                        TutorialManager.CallMissionAndTaskEvent(TutorialManager.currentMission, TutorialManager.currentTask);
                    }
                    else {
                        TutorialManager.currentTask = 0;
                    }
                }
            }
            else if (AllMissions[IndexM - 1].isComplete) {
                if (Index == 0) {
                    Check = true;
                    if (Index >= AllTasks.Length - 1) {
                        TutorialManager.currentTask = 0;
                    }
                    else {
                        TutorialManager.currentTask++;
                    }
                    TutorialManager.CallMissionAndTaskEvent(TutorialManager.currentMission, TutorialManager.currentTask);
                }

                else if (AllTasks[Index - 1].check) {
                    Check = true;

                    if (Index < AllTasks.Length - 1)
                    {
                        TutorialManager.currentTask++;
                        TutorialManager.CallMissionAndTaskEvent(TutorialManager.currentMission, TutorialManager.currentTask);
                    }
                    else {
                        TutorialManager.currentTask = 0;
                    }
                }
            }
        }
    }
}
