/*
 * Sets the shadow casting mode of every mesh and skinned mesh renderer beneath this object to on,
 * off, two-sided or shadows-only. Renderers on the object itself are left unchanged. Each public
 * method runs the same two passes, one per renderer type, and nothing is stored between calls.
 */
using UnityEngine;  

public class CastShadowManager : MonoBehaviour { 

	// Use this for initialization 
	void Start () { 

	}
	
	public void CastShadowsOn()
	{ 
		// Passing true includes renderers on inactive children, so objects that are hidden now
		// still get the mode when they are shown later.
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer> (true);
		foreach (MeshRenderer item in meshRenderers) {
			// GetComponentsInChildren also returns components on this object itself, and this
			// check leaves those out so only descendants change.
			if (item.gameObject != this.gameObject) { 
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}
		}

		// Skinned meshes are a separate renderer type that the MeshRenderer query does not return,
		// so they need their own pass.
		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer> (true);
		foreach (SkinnedMeshRenderer item in skinnedMeshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			} 
		}
	}
	public void CastShadowsOff()
	{ 
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer> (true);
		foreach (MeshRenderer item in meshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}

		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer> (true);
		foreach (SkinnedMeshRenderer item in skinnedMeshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}
	}
	public void CastShadowsTwoSided()
	{ 
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer> (true);
		foreach (MeshRenderer item in meshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.TwoSided;
			}
		}

		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer> (true);
		foreach (SkinnedMeshRenderer item in skinnedMeshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.TwoSided;
			}
		}
	}
	/// <summary>
	/// ShadowsOnly keeps the cast shadow but stops the mesh itself from being drawn.
	/// </summary>
	public void CastShadowsOnly()
	{ 
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer> (true);
		foreach (MeshRenderer item in meshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
			}
		}

		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer> (true);
		foreach (SkinnedMeshRenderer item in skinnedMeshRenderers) {
			if (item.gameObject != this.gameObject) {
			item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
			}
		}
	}
	 
}
