/*
 * Holds a block's doors where they started until the player passes. The first enable records each
 * door's transform and local position and switches its MoveDoor off. Later enables put the doors
 * back, and OnPlayerPass switches every MoveDoor on.
 */
using UnityEngine;

public class CloseDoorTrigger : MonoBehaviour
{
    public Transform[] m_arTrans;
    public MoveDoor[] m_arDoors;
    private Vector3[] m_arvOriPosi = null;

    private int iCount = 0;

    void OnEnable()
    {
        if (null == m_arvOriPosi)
        {
            iCount = m_arDoors.Length;
            // m_arTrans is rebuilt here from m_arDoors, so any Inspector entries are replaced.
            m_arTrans = new Transform[iCount];
            m_arvOriPosi = new Vector3[iCount];

            for (int i = 0; i < iCount; i++)
            {
                m_arTrans[i] = m_arDoors[i].transform;
                m_arvOriPosi[i] = m_arTrans[i].localPosition;
                m_arDoors[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < iCount; i++)
            {
                m_arTrans[i].localPosition = m_arvOriPosi[i];
                m_arDoors[i].enabled = false;
            }
        }
    }

    void OnPlayerPass()
    {
        Debug.LogError("!!");
        for (int i = 0; i < iCount; i++)
        {
            m_arDoors[i].enabled = true;
        }
    }
}
