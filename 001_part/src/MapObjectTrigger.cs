/*
 * Plays an animation and shows an explosion object when something enters its trigger. Awake takes
 * the Animation from this object or its children, and disables the script if there is none or it
 * has no default clip.
 */
using UnityEngine;

public class MapObjectTrigger : MonoBehaviour
{
    public GameObject m_goExplode = null;

    private Animation anime = null;
    string szClipName;

    void Awake()
    {
        anime = animation;
        if (null == anime)
        {
            anime = gameObject.GetComponentInChildren<Animation>();
        }
        if (null == anime || null == anime.clip)
        {
            enabled = false;
        }
        else
        {
            szClipName = anime.clip.name;
        }

        // init.   
        if (null != m_goExplode)
        {
            m_goExplode.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger messages reach disabled scripts too.
        if (enabled)
        {
            OnPlay();
        }
    }

    void OnPlay()
    {
        anime.Play();
        if (null != m_goExplode)
        {
            m_goExplode.SetActive(true);
        }
    }

    void OnDisable()
    {

    }
    void OnEnable()
    {
        anime[szClipName].time = 0f;
        anime[szClipName].enabled = true;
        anime[szClipName].weight = 1;
        // With the clip state briefly enabled at weight 1, sampling poses the object at time 0, so
        // a reused object starts unplayed. The state is then switched off so it does not play.
        anime.Sample();
        anime[szClipName].enabled = false;

        // init.   
        if (null != m_goExplode)
        {
            m_goExplode.SetActive(false);
        }
    }
}
