/*
 * Builds one set's stretch of road from pooled map blocks, each with child markers "s" and "e" for
 * its start and end. Init pools copies of the normal, start and boss prefabs. Load reads the play
 * order from a tab-separated file and fills a three-slot window. LateUpdate adds a block each time
 * the player is well past the end of the block being driven, and each new block's "s" is placed on
 * the previous block's "e". StopGenerate, StepToLastMap and Unload hand the road to the next set
 * and free the pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapSet : MonoBehaviour
{
    public delegate void OnEvent();

    public GameObject m_bossMapGO = null;
    public GameObject m_startMapGO = null;
    public GameObject[] m_mapGO = null;
    public int[] m_iOrder = null;

    private float m_fTotalLength = 0f;
    private float m_fCurrentLength = 0f;
    private float m_fCurrentBlockLength = 0f;
    private float m_fHistoryLength = 0f;

    [SerializeField]
    private int m_iCurrent = 0;
    private int m_iCurrentMax = 0;
    [SerializeField]
    private int m_iCount = 4;
    private int m_iMax = 0;
    public int m_iAddTime = 60;

    private MapInstance[] m_mapInstance = null;
    private GameObject[] m_currentMapGO = null;

    private Vector3 m_vForward = Vector3.forward;
    private Transform m_targetTrans = null;
    private Transform m_transStart = null;
    private Transform m_transMiddle = null;
    private Transform m_transEnd = null;
    private Transform m_transNextEnd = null;

    private OnEvent m_onEnterNewSet = null;
    private OnEvent m_onStepOutSet = null;

    private bool m_bIsSendEnterNewSet = false;
    [SerializeField]
    private bool m_bIsUnload = false;

    private bool m_bIsStepToLast = false;

    public ColorSetter m_bgColor = null;
    public ColorSetter m_ambientColor = null;
    public ColorSetter m_fogColor = null;

    public ColorSetter m_lightColor = null;

    public ColorSetter m_carLightMeshColor = null;
    public ColorSetter m_carLightColor = null;

    /// <summary>
    /// Round-robin pool of one prefab with iViewCount + 1 copies. With three slots in view, the
    /// extra copy keeps GetBlock from returning a copy still on screen, even if all three slots
    /// hold this prefab.
    /// </summary>
    class MapInstance
    {
        GameObject[] m_mapGOInstance = null;
        int iNextNo = 0;
        float fRouteLength = 0f;

        public MapInstance(GameObject go, int iViewCount, Transform parent)
        {
            m_mapGOInstance = new GameObject[iViewCount + 1];
            for (int i = 0; i < m_mapGOInstance.Length; i++)
            {
                m_mapGOInstance[i] = GameObject.Instantiate(go) as GameObject;
                m_mapGOInstance[i].SetActive(false);
                m_mapGOInstance[i].transform.parent = parent;
            }

            Transform transTemp = go.transform;
            Transform transStart = transTemp.Find("s");
            Transform transEnd = transTemp.Find("e");

            // Measured on the prefab's own markers, as the straight distance from "s" to "e".
            fRouteLength = (transEnd.position - transStart.position).magnitude;

            iNextNo = -1;
        }
        public GameObject GetBlock()
        {
            iNextNo++;

            if (iNextNo >= m_mapGOInstance.Length)
                iNextNo = 0;

            m_mapGOInstance[iNextNo].SetActive(true);
            return m_mapGOInstance[iNextNo];
        }
        public void Deactive()
        {
            for (int i = 0; i < m_mapGOInstance.Length; i++)
            {
                m_mapGOInstance[i].SetActive(false);
            }
        }
        /// <summary>
        /// Destroys at most one copy per call and returns false, so callers can spread the work
        /// over frames. It returns true, dropping the array, only once every copy is gone.
        /// </summary>
        public bool Destroy()
        {
            for (int i = 0; i < m_mapGOInstance.Length; i++)
            {
                if (null != m_mapGOInstance[i])
                {
                    GameObject.Destroy(m_mapGOInstance[i]);
                    m_mapGOInstance[i] = null;
                    return false;
                }
            }
            m_mapGOInstance = null;

            return true;
        }
        public float Length { get { return fRouteLength; } }
    }

    public IEnumerator Init(bool bIsWait)
    {
        m_iCount = 1000;

        // Keeps LateUpdate off until Load succeeds and enables the set again.
        enabled = false;

        // Indices 0 to Length-1 hold the normal prefabs, Length the start prefab and Length+1 the
        // boss prefab. GetNewBlock and both unload coroutines rely on this layout.
        m_mapInstance = new MapInstance[m_mapGO.Length + 2];
        // Without waiting, the coroutine never yields, so every pool exists before StartCoroutine
        // returns. With bIsWait, each normal prefab is followed by a 2-second pause.
        if (!bIsWait)
        {
            for (int i = 0; i < m_mapGO.Length; i++)
            {
                m_mapInstance[i] = new MapInstance(m_mapGO[i], MapSetManager.m_ciMaxBlockInView, transform);
            }
        }
        else
        {
            for (int i = 0; i < m_mapGO.Length; i++)
            {
                m_mapInstance[i] = new MapInstance(m_mapGO[i], MapSetManager.m_ciMaxBlockInView, transform);
                yield return new WaitForSeconds(2.0f);
            }
        }
        m_mapInstance[m_mapGO.Length] = new MapInstance(m_startMapGO, MapSetManager.m_ciMaxBlockInView, transform);
        m_mapInstance[m_mapGO.Length + 1] = new MapInstance(m_bossMapGO, MapSetManager.m_ciMaxBlockInView, transform);
    }

    /// <summary>
    /// Called on the old set with the new set's first block. It first turns that block to the old
    /// last block's end direction, then moves it so its "s" lands on that "e". The turn must come
    /// first because turning moves "s".
    /// </summary>
    public void SetOriPosi(Transform transNew)
    {
        int iLastBlock = m_currentMapGO.Length - 1;

        // start
        Transform transOldEnd = m_currentMapGO[iLastBlock].transform.Find("e");

        Transform transNewStart = transNew.Find("s");

        transNew.forward = transOldEnd.forward;
        transNew.position += transOldEnd.position - transNewStart.position;
    }

    public void Load(int iID, MapSet oldSet, Transform target, OnEvent onEnterNew, OnEvent onStepOut)
    {
        m_bIsStepToLast = false;
        m_bIsSendEnterNewSet = false;

        m_onEnterNewSet = onEnterNew;
        m_onStepOutSet = onStepOut;

        m_targetTrans = target;

        // Slot 0 is the block behind the player, slot 1 the block being driven and slot 2 the
        // block ahead.
        m_currentMapGO = new GameObject[3];

        // load data
        if (LoadData(iID))
        {
            // This call puts m_iOrder[0], the start block, in slot 2 without placing it, because
            // slot 1 is still empty. The old set then places it, and the next two calls attach
            // blocks after it.
            GetNewBlock();

            if (null != oldSet)
            {
                oldSet.SetOriPosi(m_currentMapGO[m_currentMapGO.Length - 1].transform);
            }

            for (int i = 1; i < 3; i++)
            {
                GetNewBlock();
            }
            m_fCurrentBlockLength += m_mapInstance[m_mapInstance.Length - 1].Length;

            m_iCurrent = 0;
            m_iCurrentMax = 0;

            enabled = true;
        }
    }

    public bool LoadData(int iIndex)
    {
        List<int> listTemp = new List<int>();

        string szMapFileName = "mapData_" + (iIndex + 1);
        Debug.Log("[MapSet] load set " + szMapFileName);
        string szPath = WWWManager.getWWWLoadingPath(eResourceType.MAP, szMapFileName, eAssetType.TEXT);

        WWW www = new WWW(szPath);
        if (www == null)
        {
            Debug.LogWarning("[MapSet] null www " + szPath);
            return false;
        }

        while (false == www.isDone)
        {
        }

        if (www.error != null)
        {
            Debug.LogWarning("error = " + www.error);
            Debug.Log(szPath);
            return false;
        }

        string szData = www.text;
        if (null == szData || 0 == szData.Length)
        {
            return false;
        }

        string[] szArray = szData.Split(new char[] { '\t' });

        // Element 0 is the start prefab's pool index. Wrap-around in GetNewBlock returns to
        // element 1, so the start block is taken once per Load or Restart.
        listTemp.Add(m_mapGO.Length);

        foreach (string cur in szArray)
        {
            int iTemp;
            // Tokens that don't parse as integers, such as empty ones between doubled tabs, are
            // dropped.
            if (null != cur && int.TryParse(cur, out iTemp))
            {
                listTemp.Add(iTemp);
            }
        }

        // With five normal prefabs and the text "2\t0\t3", m_iOrder becomes [5, 2, 0, 3].
        m_iOrder = listTemp.ToArray();

        return true;
    }

    /// <summary>
    /// Puts the start block at the world origin facing +z in slot 2 and sets m_iMax to 1 so the
    /// order continues after the start element. It then attaches two more blocks and leaves the
    /// progress counters unchanged.
    /// </summary>
    public void Restart()
    {
        m_bIsSendEnterNewSet = false;
        m_bIsStepToLast = false;

        for (int i = 0; i < 3; i++)
        {
            if (null != m_currentMapGO[i])
            {
                m_currentMapGO[i].SetActive(false);
            }
        }

        {
            int iLast = 2;
            int iIndex = m_iOrder[0];
            m_iMax = 1;

            Debug.Log(iIndex);

            m_currentMapGO[iLast] = m_mapInstance[iIndex].GetBlock();
            if (null != m_currentMapGO[iLast])
            {
                m_currentMapGO[iLast].SetActive(true);
                Transform transTemp = m_currentMapGO[iLast].transform;
                transTemp.forward = Vector3.forward;
                transTemp.position = Vector3.zero;
            }
            else
            {
                Debug.Log(m_currentMapGO[iLast]);
            }
        }

        for (int i = 1; i < 3; i++)
        {
            GetNewBlock();
        }
    }

    /// <summary>
    /// Adds a block once the player is past the driven block's end point and more than 70 units
    /// from it, telling the passed block (OnPlayerPass); otherwise updates progress within the block.
    /// </summary>
    void LateUpdate()
    {
        if (m_bIsUnload)
            return;
        if (null == m_targetTrans)
            return;
        if (null == m_transNextEnd)
            return;

        Vector3 vMove = m_targetTrans.position - m_transNextEnd.position;
        // Cosine between the direction to the player and the block's forward: above 0.2 means the
        // player lies ahead of the end point.
        float fCos = Vector3.Dot(vMove.normalized, m_transNextEnd.forward);

        if (fCos > 0.2f && vMove.magnitude > 70)
        {
            // The message goes to the passed block's root and its children, such as
            // CloseDoorTrigger. Blocks without a receiver are skipped.
            m_transNextEnd.parent.BroadcastMessage("OnPlayerPass", null, SendMessageOptions.DontRequireReceiver);
            GetNewBlock();
        }
        else
        {
            // vMove points from the end marker to the player, so the dot is negative before the
            // end. A 100-unit block with the player 30 units short of the end gives 70, clamped to
            // 0..100.
            m_fCurrentLength = Mathf.Clamp(m_fCurrentBlockLength + Vector3.Dot(vMove, m_transNextEnd.forward), 0.0f, m_fCurrentBlockLength);
        }
    }

    void GetNewBlock()
    {
        m_iCurrent++;

        // 如果当前地铁正靠近下一个关卡时，第三个地铁块被get时。。。
        if (m_bIsSendEnterNewSet && null != m_currentMapGO[1] && m_currentMapGO[1].active)
        {
            // 没有创建新关卡的地铁块了
            // 清除循环使用的地铁块，准备。。。
            m_onStepOutSet();

            // Once StopGenerate has set the flag and the middle slot holds an active block, no
            // block is added. Instead the step-out callback fires and Unload frees this set.
            StartCoroutine(Unload());
            return;
        }

        m_iCurrentMax++;

        // The slot-0 block is hidden before the shift. GetBlock reactivates its pool copy when the
        // pool cycles back to it.
        if (null != m_currentMapGO[0])
        {
            m_currentMapGO[0].SetActive(false);
        }
        int iLast;
        for (iLast = 1; iLast < m_currentMapGO.Length; iLast++)
        {
            m_currentMapGO[iLast - 1] = m_currentMapGO[iLast];
        }

        iLast--;
        m_fHistoryLength += m_fCurrentLength;
        m_fCurrentLength = 0f;

        if (null != m_currentMapGO[1])
        {
            m_transNextEnd = m_currentMapGO[1].transform.Find("e");

            Transform transNextStart = m_currentMapGO[1].transform.Find("s");

            m_fCurrentBlockLength = (m_transNextEnd.position - transNextStart.position).magnitude;
        }
        else
        {
            m_fCurrentBlockLength = 0.0f;
        }
        {
            int iNext;
            if (m_bIsStepToLast)
            {
                iNext = m_mapGO.Length + 1;
            }
            else
            {
                // Wrapping to 1 skips the start element, so for [5, 2, 0, 3] the blocks after the
                // start run 2, 0, 3, 2, 0, 3.
                if (m_iMax >= m_iOrder.Length)
                    m_iMax = 1;

                iNext = m_iOrder[m_iMax];
                m_iMax++;
            }

            m_currentMapGO[iLast] = m_mapInstance[iNext].GetBlock();
            if (null != m_currentMapGO[iLast - 1])
            {
                Transform transOldEnd = m_currentMapGO[iLast - 1].transform.Find("e");

                Transform transNextTemp = m_currentMapGO[iLast].transform;
                Transform transNextStart = transNextTemp.Find("s");

                // Rotation comes before the offset because turning the block moves its "s" marker.
                // The offset then lands "s" exactly on the previous "e".
                transNextTemp.forward = transOldEnd.forward;
                transNextTemp.position += transOldEnd.position - transNextStart.position;
            }
        }
    }

    /// <summary>
    /// Fires the enter-new-set callback at most once per Load. Blocks keep coming until the next
    /// GetNewBlock finds an active middle slot.
    /// </summary>
    public void StopGenerate()
    {
        if (!m_bIsSendEnterNewSet)
        {
            m_bIsSendEnterNewSet = true;
            if (m_onEnterNewSet != null)
            {
                m_onEnterNewSet();
            }
        }
    }

    /// <summary>
    /// Waits 15 seconds, then hides every pool except the boss one, half a second apart. After that
    /// it destroys one copy per frame, with a second between pools.
    /// </summary>
    IEnumerator UnloadStartAndNormalMap()
    {
        Debug.Log("UnloadStartAndNormalMap waits...");
        yield return new WaitForSeconds(15f);
        Debug.Log("UnloadStartAndNormalMap");
        for (int i = 0; i < m_mapInstance.Length - 1; i++)
        {
            m_mapInstance[i].Deactive();
            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < m_mapInstance.Length - 1; i++)
        {
            while (!m_mapInstance[i].Destroy())
            {
                yield return null;
            }
            m_mapInstance[i] = null;
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Stops LateUpdate through m_bIsUnload and waits 5 seconds. It then hides the boss pool, calls
    /// its Destroy once, drops references and destroys this set's object.
    /// </summary>
    IEnumerator Unload()
    {
        m_bIsUnload = true;
        int iIndex = m_mapInstance.Length - 1;
        yield return new WaitForSeconds(5f);
        m_mapInstance[iIndex].Deactive();
        yield return new WaitForSeconds(0.5f);
        if (m_mapInstance[iIndex].Destroy())
        {
            m_mapInstance[iIndex] = null;
            yield return new WaitForSeconds(1f);
        }

        m_mapInstance = null;
        m_iOrder = null;
        m_currentMapGO = null;
        m_targetTrans = m_transStart = m_transMiddle = m_transEnd = m_transNextEnd = null;

        Destroy(gameObject);
        m_bIsUnload = false;
    }

    public void StepToLastMap()
    {
        m_bIsStepToLast = true;
        StartCoroutine(UnloadStartAndNormalMap());
    }

    public int TotalCount { get { return m_iCount; } }
    public int CurrentLength { get { return m_iCurrent; } }

    public float Percentage
    {
        get
        {
            return 0.5f;
        }
    }
}
