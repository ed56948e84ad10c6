using UnityEngine;

public class HealthBarAddon : MonoBehaviour
{
    delegate void UpdateFunc();

    Transform m_trans;
    public Transform m_transHP;
    Transform m_transCam;

    float m_fPercent;               //內插試的percent
    float m_fTargetPercent;         //目標percent,
    Vector3 m_vHPScale;
    Vector3 m_vHPPosi;              //血條位置,廣告牌的時候用
    float m_fEndUpdateTime;         //結束time,
    bool m_bIsUpdateHP = false;     //是否要update血條

    public bool m_bIsScreenBase = false;  //是否為螢幕2d顯示,不是的話3d

    UpdateFunc m_update;

    public void Enable()
    {
        gameObject.SetActive(true);
        m_trans = transform;
        m_transCam = Camera.main.transform.Find("LookAtPoint");

        if (null == m_transHP)
        {
            m_transHP = m_trans.Find("HP");
        }

        if (m_bIsScreenBase)
        {
            m_update = TwoDUpdate;

            if(null != m_trans.parent)
            {
                m_trans.position = m_trans.localPosition;
                m_trans.parent = null;
                m_trans.eulerAngles =  Vector3.zero;
            }
        }
        else
        {
            m_update = ThreeDUpdate;
        }

        if (null != m_transHP)
        {
            m_vHPPosi = m_transHP.localPosition;
            m_vHPScale = m_transHP.localScale;
            m_vHPScale.x = 0;
            m_transHP.localScale = m_vHPScale;
        }

        m_bIsUpdateHP = true;
        m_fEndUpdateTime = Time.time + 0.5f;

        this.enabled = true;
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>設定血條的percent</summary>
    public void SetPercent(float fPercent)
    {
        if (null == m_transHP)
        {
            m_transHP = m_trans.Find("HP");
        }

        if (null != m_transHP)
        {
            m_fEndUpdateTime = Time.time + 0.5f;
            m_fTargetPercent = fPercent;
            m_bIsUpdateHP = true;
        }
        else
        {
#if UNITY_EDITOR
            Debug.LogError("no find HP");
#endif
        }
    }

    void Update()
    {
        if (null != m_update)
            m_update();
    }

    /// <summary>3D更新</summary>
    void ThreeDUpdate()
    {
        //3D type

        //看向攝影機,主要是有方向性的人要用,螢幕型態的就不用
        if (null != m_transCam)
        {            
            m_trans.LookAt(m_transCam);
        }

        //內插血條運算
        if (m_bIsUpdateHP && null != m_transHP)
        {
            if (Time.time >= m_fEndUpdateTime)
            {
                m_fPercent = m_fTargetPercent;
                m_vHPScale.x = m_fPercent;
                m_transHP.localScale = m_vHPScale;
                m_bIsUpdateHP = false;
            }
            else
            {
                m_fPercent = Mathf.Lerp(m_fPercent, m_fTargetPercent, Time.deltaTime * 20);
                m_vHPScale.x = m_fPercent;
                m_transHP.localScale = m_vHPScale;
            }
        }
    }

    /// <summary>2D更新</summary>
    void TwoDUpdate()
    {
        if (m_bIsUpdateHP && null != m_transHP)
        {
            if (Time.time >= m_fEndUpdateTime)
            {
                m_fPercent = m_fTargetPercent;
                m_bIsUpdateHP = false;
            }
            else
            {
                m_fPercent = Mathf.Lerp(m_fPercent, m_fTargetPercent, Time.deltaTime * 20);
            }
        }

        if (null == m_transHP)
        {
            return;
        }

        m_vHPScale.x = m_fPercent;
        m_transHP.localScale = m_vHPScale;

        m_vHPPosi.x = -(1 - m_fPercent) * 0.5f;
        m_transHP.localPosition = m_vHPPosi;
    }
}
