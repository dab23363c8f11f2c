/*
 * Keeps an inspector-configured array of activities, each pairing a panel with a counter label,
 * and saves each one's active flag and counter under a key made of a shared prefix plus its array
 * position. Awake publishes the instance through a static accessor, and Start numbers every
 * activity and then loads its saved data. Trigger scripts call SetActivity or SetActivityState by
 * index, and each change is saved and then shown on the panel and label.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// This class manages the game events pending to be attended.
/// </summary>
public class UnlockInfoManager : MonoBehaviour
{
    /// Represents a game event pending to be attended.
    [Serializable]
    public class Activity
    {
        [SerializeField] private GameObject Panel;
        [SerializeField] private Text TextCounter; 

        private bool Active;
        private int CounterValue;
        private int Index;

        public bool panelState { get { return Panel.activeSelf; } }
        public Text textCounter { get { return TextCounter; } }
        public bool isActive { get { return Active; } }
        public int counterValue { get { return CounterValue; } }
        public int currentIndex { get { return Index; } }

        //---------------------------------------------------------- Methods

        public void Preload()
        {
            LoadData();
        }

        /// <summary>
        /// Index must be set before Preload, because LoadData builds its storage key from it. This
        /// refresh shows 0 and an inactive panel until saved data replaces them.
        /// </summary>
        public void SetIndex(int index) {
            Index = index;
            UpdateActivity();
        }

        public void SetActivityState(bool state)
        {
            Active = state;
            SaveData();
            UpdateActivity();
        }

        public void SetCounterValue(int value)
        {
            CounterValue = value;
            SaveData();
            UpdateActivity();
        }

        private void SaveData()
        {
            ASerializedData data = new ASerializedData(Index, Active, CounterValue);

            // The key is the prefix plus the index, so the third activity is saved under
            // "ActivitySave2".
            SerializationManager.SaveData(data, SavePathName + Index);
        }

        private void LoadData()
        {
            // With no saved data the fields keep their current values, so at start-up the activity
            // stays inactive with a counter of 0.
            if(SerializationManager.DataExist(SavePathName + Index))
            {
                ASerializedData data = new ASerializedData();

                data = SerializationManager.LoadData(data, SavePathName + Index) as ASerializedData;

                Index = data.currentIndex;
                Active = data.active;
                CounterValue = data.counterValue;
                UpdateActivity();
            }
        }

        private void UpdateActivity()
        {
            TextCounter.text = CounterValue.ToString();
            Panel.SetActive(Active);
        }

        /// <summary>
        /// Contains the data saved from the activity.
        /// </summary>
        [System.Serializable]
        public class ASerializedData
        {
            private int Index;
            private bool Active;
            private int CounterValue;


            public ASerializedData(int index,bool active, int counterValue) {
                Index = index;
                Active = active;
                CounterValue = counterValue;
            }

            public ASerializedData() { }

            public int currentIndex { get { return Index; } }
            public bool active { get { return Active; } }
            public int counterValue { get { return CounterValue; } }
        }
    }

    //----------------------------------------------------------

    private static string SavePathName = "ActivitySave";
    private static UnlockInfoManager UIM;
    [SerializeField] private Activity[] Activities;

    [Space(10),SerializeField] private bool Test;
    [SerializeField] private int Index;
    [SerializeField] private int Count;

    [Space(5), SerializeField] private bool ResetAll;

    public static UnlockInfoManager uInfoManager { get { return UIM; } }

    private void Awake()
    {
        // Set in Awake so that trigger scripts reading uInfoManager in their own Start find it. If
        // several instances exist, the last one to wake is kept.
        UIM = this;
    }

    void Start() {
        StartActivity();
    }

    void Update() {

        // This inspector test switch applies Index and Count once, then clears itself so it does
        // not run again on every frame.
        if (Test) { SetActivity(Index, true, Count); Test = false; }

        if (ResetAll)
        {
            // Deletes the saved data for each slot from 0 to the array length minus one. The
            // in-memory state and the panels stay as they are until data is loaded again.
            for(int i = 0; i < Activities.Length; i++)
            {
                SerializationManager.DestroyData(SavePathName + i);
            }

            ResetAll = false;
        }
    }

    private void StartActivity() {
        for (int i = 0; i < Activities.Length; i++)
        {
            Activities[i].SetIndex(i);
            Activities[i].Preload();
        }

    }

    /// <summary>
    /// Set the activity state and numbers of activities.
    /// </summary>
    public void SetActivity(int index, bool State, int countValue) {
        // Each call saves and refreshes on its own, so the state and the counter are written one
        // after the other.
        Activities[index].SetActivityState(State);
        Activities[index].SetCounterValue(countValue);
    }

    /// <summary>
    /// Set the activity state to true or false.
    /// </summary>
    public void SetActivityState(int index, bool state) {
        // Changes only the active flag. The counter and its label keep their last value.
        Activities[index].SetActivityState(state);
    }
}
