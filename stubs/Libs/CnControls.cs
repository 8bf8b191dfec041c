// Stand-in for CnControls touch controls: a d-pad axis and a button that hold a pressed state the
// host may set; Release clears it. Called members only.
using UnityEngine;

namespace CnControls
{
    public class DpadAxis : MonoBehaviour
    {
        public bool pressed;
        public void Release() { pressed = false; }
    }

    public class SimpleButton : MonoBehaviour
    {
        public bool pressed;
        public void Release() { pressed = false; }
    }
}
