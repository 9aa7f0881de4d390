// Stand-in for the bl_MiniMap asset: the objects the minimap follows; nothing is drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
    public GameObject Player;
}
