// Stand-in for the UI library's UIButton, UIInput and UICenterOnChild components, which the scripts only look up, enable or derive from.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
}
