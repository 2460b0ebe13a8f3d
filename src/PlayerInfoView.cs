using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// Unity component; Start runs once, before its first Update call.
    /// </summary>
    public class PlayerInfoView : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
