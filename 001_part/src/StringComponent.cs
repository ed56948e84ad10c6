using UnityEngine;

/// <summary>
/// Lines of text carried by a prefab; an accessory keeps its bone name and its meshes' materials
/// here (see AvatarAccessory).
/// </summary>
public class StringComponent : MonoBehaviour
{
	public string[] m_content;
}
