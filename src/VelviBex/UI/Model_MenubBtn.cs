/*
 * Base for menu buttons; subclasses decide when the new-notice marker appears and what a click
 * does.
 */
using UnityEngine.UI;
using UnityEngine;


namespace VelviBex.UI
{
    public abstract class Model_MenubBtn : MonoBehaviour
    {
        public GameObject m_NewNotice;

        void Start()
        {
            updateNotice();
        }

        public abstract bool checkNotice();

        public abstract void clickCallback();

        public void updateNotice()
        {
            // Only turns the marker on, never off.
            if(checkNotice())
            {
                m_NewNotice.SetActive(true);
            }
        }
    }
}
