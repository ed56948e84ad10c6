/*
 * Chains the map sets into one road. Awake prepares the first two sets and the clear set, then
 * loads set 0 with this object as the tracked player. Set 0 gets two callbacks: OnNearNewSet,
 * fired when a set stops generating, loads the next set onto the end of the current one and starts
 * preparing the set after that. OnStepOutOldSet moves the focus and tells the game controller.
 * LoadNewSet starts this handover, StepToLastMap switches the current set to boss blocks, and
 * StepToClearMap loads the clear set.
 */
using UnityEngine;

public class MapSetManager : MonoBehaviour
{
    /// <summary>
    /// Window size passed to every MapInstance, which pools one more copy than this.
    /// </summary>
    public const int m_ciMaxBlockInView = 3;
    public MapSet[] m_mapSets;
    public MapSet m_clearSet;
    private MapSet m_focusSet;

    private MapSet m_currentSet = null;
    private MapSet m_lastSet = null;

    private int m_iLoadedSet = 0;
    private int m_iCurrentSet = 0;

    private int m_iHistoryBlockCount = 0;
    private int m_iCurrentBlockCount = 0;

    public LightController m_light = null;

    bool m_bIsLoadClearLevel = false;

    private ZombieGameController m_controller = null;

    void Awake()
    {
        // preload first 2 map sets.
        StartCoroutine(m_mapSets[0].Init(false));
        if (m_mapSets.Length > 1)
        {
            StartCoroutine(m_mapSets[1].Init(false));
            m_iLoadedSet = 2;
        }
        else
        {
            m_iLoadedSet = 1;
        }

        //init
        m_focusSet = m_currentSet = m_mapSets[0];
        m_lastSet = null;

        m_iCurrentSet = 0;
        // Load can run here because Init(false) never yields, so set 0's pools were filled before
        // StartCoroutine returned.
        m_currentSet.Load(
            m_iCurrentSet,
            m_lastSet,
            transform,
            new MapSet.OnEvent(OnNearNewSet),
            new MapSet.OnEvent(OnStepOutOldSet));

        m_iCurrentBlockCount = m_iHistoryBlockCount = 0;
        m_light.SetMap(m_lastSet, m_currentSet);
        
        m_controller = Main.g_gameController;

        // load clear level
        StartCoroutine(m_clearSet.Init(false));
    }

    void Update()
    {
        if (null != m_currentSet)
        {
            m_iCurrentBlockCount = m_currentSet.CurrentLength;
        }
    }

    public void StepToLastMap()
    {
        Debug.LogError("StepToLastMap ");
        m_currentSet.StepToLastMap();
    }

    public void StepToClearMap()
    {
        Debug.LogError("StepToClearMap ");

        m_currentSet = m_clearSet;
        // Id 99999 makes MapSet read "mapData_100000" for the clear set's order.
        m_currentSet.Load(99999, m_lastSet, this.transform, OnNearNewSet, OnStepOutOldSet);

        m_light.SetMap(m_lastSet, m_currentSet);
        m_lastSet = m_currentSet;

        m_iHistoryBlockCount += m_lastSet.TotalCount;
        m_iCurrentSet++;
    }

    void OnNearNewSet()
    {
        Debug.LogError("OnNearNewSet ");

        // loading sets.
        if (m_iLoadedSet < m_mapSets.Length)
        {
            // Sets prepared here pause between prefabs, so preparation runs one set ahead of the
            // set loaded below.
            StartCoroutine(m_mapSets[m_iLoadedSet].Init(true));
            m_iLoadedSet++;
        }

        //update
        m_lastSet = m_currentSet;

        m_iHistoryBlockCount += m_lastSet.TotalCount;
        m_iCurrentSet++;

        // After the last set there is nothing to load, and SetMap receives null as the current
        // set.
        if (m_iCurrentSet >= m_mapSets.Length)
        {
            m_currentSet = null;
        }
        else
        {
            m_currentSet = m_mapSets[m_iCurrentSet];

            m_currentSet.Load(
                m_iCurrentSet,
                m_lastSet,
                transform,
                OnNearNewSet, OnStepOutOldSet);
        }
        m_light.SetMap(m_lastSet, m_currentSet);
    }

    void OnStepOutOldSet()
    {
        m_focusSet = m_currentSet;
        Debug.Log("OnStepOutOldSet " + Main.g_gameController + " " + m_currentSet);
        Main.g_gameController.OnLoadNewSet();
    }

    public void LoadNewSet()
    {
        Debug.LogError("LoadNewSet ");
        m_currentSet.StopGenerate();
    }

    public float GetPercentage()
    {
        return m_focusSet.Percentage;
    }
}
