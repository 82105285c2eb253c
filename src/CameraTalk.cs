using UnityEngine;

/// <summary>
/// Marks the camera that draws the talk and tutorial layer; GData.m_CameraTalk holds it.
/// </summary>
public class CameraTalk : MonoBehaviour
{
}
