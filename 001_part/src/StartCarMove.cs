/*
 * On enable, moves the object back by m_fDistance and turns off the camera controller. Once the
 * object has travelled that distance, the controller is turned back on and this component is
 * removed.
 */
using UnityEngine;

public class StartCarMove : MonoBehaviour
{
    public float m_fDistance = 10.0f;
    Vector3 vOriPosi;
    Transform m_trans;

	void OnEnable()
    {
        m_trans = transform;
        m_trans.position -= m_trans.forward * m_fDistance;
        vOriPosi = m_trans.position;
        Main.g_gameController.m_camController.enabled = false;
	}

	void Update()
    {
        if ((m_trans.position - vOriPosi).magnitude >= m_fDistance)
        {
            Destroy(this);
            Main.g_gameController.m_camController.enabled = true;
        }

	}
}
