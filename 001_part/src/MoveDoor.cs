/*
 * On each enable, eases the door toward its local position plus vMove, closing part of the
 * remaining gap every frame.
 */
using UnityEngine;

public class MoveDoor : MonoBehaviour
{
    public Vector3 vMove;

    Vector3 vTarget;

    Transform m_trans;

    void Awake()
    {
        m_trans = transform;
    }

    void OnEnable()
    {
        vTarget = m_trans.localPosition + vMove;
    }

    void Update()
    {
        m_trans.localPosition = Vector3.Lerp(m_trans.localPosition, vTarget, Time.deltaTime * 3);
    }
}
