/*
 * Shows the gold count in a Text. Awake stores the instance and OnDestroy clears it, so
 * MenuGlobal's gold setter can refresh it and does nothing when none exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelviBex.UI
{
    public class Model_GoldShowMenu : MonoBehaviour
    {
        public static Model_GoldShowMenu instance;

        public Text mNumText;

        private void OnDestroy()
        {
            instance = null;
        }

        void Awake()
        {
            instance = this;
        }

        public static void updateUI()
        {
            if (!instance)
                return;

            instance.mNumText.text = "" + MenuGlobal.gold;
        }

        // Use this for initialization
        void Start()
        {
            updateUI();
        }

        // Update is called once per frame
        void Update()
        {

        }
    } 
}
