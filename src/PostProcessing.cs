/*
 * Bloom post-effect for the camera it sits on, and it also runs in the editor. OnPreRender sends
 * the frame into a temporary full-size texture. OnPostRender extracts bright areas at one third
 * size, blurs them horizontally then vertically at one sixth size, and combines the blur with the
 * frame onto the screen with a vignette. setQuality changes the screen resolution and can switch
 * the effect off.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Custom_Shaders/Bloom")]
public class PostProcessing : MonoBehaviour {
	public Shader brightPassShader;
	public Shader gaussianBlurHorizShader;
	public Shader gaussianBlurVertShader;
	public Shader combinePassShader;

	private Material bp_Material;
	private Material gbh_Material;
	private Material gbv_Material;
	private Material cp_Material;

	private RenderTexture mainRenderTexture;

	private Camera cam;

	private bool enableEffectsFlag = true;

	private float intensity = 2;
	private int gaussBlurDownScale = 6;
	private int brightPassDownScale = 3;

	#region Properties
	/// <summary>
	/// Each material is built from its shader on first use, hidden from the scene and never saved.
	/// The shader fields must therefore be assigned before Start calls setShaderParams.
	/// </summary>
	Material brightPassMaterial {
		get {
			if (bp_Material == null) {
				bp_Material = new Material(brightPassShader);
				bp_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return bp_Material;	
		}
	}

	Material gaussianBlurHorizMaterial {
		get {
			if(gbh_Material == null) {
				gbh_Material = new Material(gaussianBlurHorizShader);
				gbh_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return gbh_Material;
		}
	}

	Material gaussianBlurVertMaterial {
		get {
			if(gbv_Material == null) {
				gbv_Material = new Material (gaussianBlurVertShader);
				gbv_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return	gbv_Material;
		}
	}

	Material combinePassMaterial {
		get {
			if(cp_Material == null) {
				cp_Material = new Material (combinePassShader);
				cp_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return cp_Material;
		}
	}
	#endregion
	void Start () {
		// Without image-effect support, the component disables itself and neither render callback
		// runs.
		if(!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}

		cam = GetComponent<Camera>();
		setShaderParams ();
	}

	void OnPreRender() {
		if (enableEffectsFlag) {
			// Parameters are sent again every frame, so a resolution change from setQuality
			// reaches the shaders.
			setShaderParams ();
			if (cam == null) {
				getCam ();
			}
			// This texture is released at the end of OnPostRender, so the two callbacks must stay
			// paired within each frame.
			mainRenderTexture = RenderTexture.GetTemporary (Screen.width, Screen.height, 16);
			mainRenderTexture.DiscardContents ();
			cam.targetTexture = mainRenderTexture;
		}
	}

	void OnPostRender() {
		if (enableEffectsFlag) {
			// On a 1920×1080 screen, the bright pass is 640×360 and both blur targets are 320×180.
			RenderTexture brightTexture = RenderTexture.GetTemporary (Screen.width / brightPassDownScale, Screen.height / brightPassDownScale, 16);
			RenderTexture horizBlur = RenderTexture.GetTemporary (Screen.width / gaussBlurDownScale, Screen.height / gaussBlurDownScale, 16);
			RenderTexture blurredTexture = RenderTexture.GetTemporary (Screen.width / gaussBlurDownScale, Screen.height / gaussBlurDownScale, 16); 
			brightTexture.DiscardContents ();
			RenderTexture.active = brightTexture;
			Graphics.Blit (mainRenderTexture, brightTexture, brightPassMaterial);
			horizBlur.DiscardContents ();
			RenderTexture.active = horizBlur;
			Graphics.Blit (brightTexture, horizBlur, gaussianBlurHorizMaterial);
			blurredTexture.DiscardContents ();
			RenderTexture.active = blurredTexture;
			Graphics.Blit (horizBlur, blurredTexture, gaussianBlurVertMaterial);
			combinePassMaterial.SetTexture ("_highlightTex", blurredTexture);
			// The camera is detached from the texture before the final blit writes to the screen
			// and the texture is released.
			cam.targetTexture = null;
			Graphics.Blit (mainRenderTexture, null, combinePassMaterial);
			RenderTexture.ReleaseTemporary (brightTexture);
			RenderTexture.ReleaseTemporary (horizBlur);
			RenderTexture.ReleaseTemporary (blurredTexture);
			RenderTexture.ReleaseTemporary (mainRenderTexture);
		}
	}

	void setShaderParams() {
		// These use integer division: a screen 1080 pixels high gives 1080 / 6 = 180.
		gaussianBlurHorizMaterial.SetFloat ("_scrWidth", Screen.width / gaussBlurDownScale);
		gaussianBlurVertMaterial.SetFloat ("_scrHeight", Screen.height / gaussBlurDownScale);
		combinePassMaterial.SetFloat ("_intensity", intensity);
		combinePassMaterial.SetFloat ("_scrWidth", Screen.width);
		combinePassMaterial.SetFloat ("_scrHeight", Screen.height);
		combinePassMaterial.SetFloat ("_vignetteRadius", 0.75f);
		combinePassMaterial.SetFloat ("_vignetteSoftness", 0.45f);
	}

	void getCam() {
		cam = GetComponent<Camera>();
	}

	public void setQuality(int gfxqual) {
		// Level 1 renders at 75% of native size with effects on, so 1920×1080 becomes 1440×810.
		// Level 2 renders at 50% and leaves the effect flag as it was. Level 3 renders at 50% with
		// effects off, and any other value changes nothing.
		switch (gfxqual) {
		default:
			break;
		case 1: // High
			int width1 = (int)(GameMgr.instance.getNativeScreenWidth () * 0.75f);
			int height1 = (int)(GameMgr.instance.getNativeScreenHeight () * 0.75f);
			enableEffectsFlag = true;
			Screen.SetResolution(width1, height1, true);
			break;
		case 2: // Med
			int width2 = (int)(GameMgr.instance.getNativeScreenWidth () * 0.5f);
			int height2 = (int)(GameMgr.instance.getNativeScreenHeight () * 0.5f);
			Screen.SetResolution(width2, height2, true);

			break;
		case 3: // Low
			int width3 = (int)(GameMgr.instance.getNativeScreenWidth () * 0.5f);
			int height3 = (int)(GameMgr.instance.getNativeScreenHeight () * 0.5f);
			Screen.SetResolution(width3, height3, true);
			enableEffectsFlag = false;
			break;
		}
	}
}
