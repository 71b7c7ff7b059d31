// Stand-ins for the camera effect plug-ins: renderer effects, plain components that draw nothing.
using UnityEngine;

public class Vignetting : MonoBehaviour { }
public class CameraFilterPack_TV_Old_Movie : MonoBehaviour { }
public class CameraFilterPack_TV_ARCADE : MonoBehaviour { }
public class CameraFilterPack_TV_Distorted : MonoBehaviour { }
public class GlitchEffect : MonoBehaviour { }

namespace Thinksquirrel.Utilities
{
	public static class CameraShake
	{
		public static void ShakeAll() { Debug.Log("[CameraShake] ShakeAll"); }
	}
}
