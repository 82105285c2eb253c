// Stand-in for NGUI's button effects (UIButtonOffset, UIButtonScale, UIButtonSound) and UIDragPanelContents: they move,
// scale, sound or drag only what is drawn, so here they are markers.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour { }

public class UIButtonScale : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour { }
