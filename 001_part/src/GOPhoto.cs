/*
 * Renders this object into a RenderTexture. initial moves the object to a height of 300 and puts
 * it on the given layer. It then builds an extra camera and a child directional light, both
 * limited to that layer, and renders into a texture created on first use. initialBike first moves
 * every child renderer to the layer and swaps some shaders through initRenderLayer. Update spins
 * the object, and OnDestroy frees the camera and the texture.
 */
using UnityEngine;

public class GOPhoto : MonoBehaviour {
	Transform m_trans;
	RenderTexture m_texture;
	Camera m_camera;
	int m_iLayer;

	public RenderTexture initialBike(int iLayer, float fWidth, float fHeight) {
		initRenderLayer(gameObject, iLayer);
		// Camera position offsets are relative to the object's position (0, 300, 0).
		return initial(iLayer, fWidth, fHeight, new Vector3(5.95f, 5.2f, 12.73f), new Vector3(15.49f, 206.72f, 0), 20);
	}

	public RenderTexture initialCharater(int iLayer, float fWidth, float fHeight) {
		return initial(iLayer, fWidth, fHeight, new Vector3(0, 0.81f, 5.54f), new Vector3(0, 180.0f, 0), 19);
	}
	public RenderTexture initial(int iLayer, float fWidth, float fHeight, Vector3 posi, Vector3 euler, float fFOV) {
		m_iLayer = iLayer;
		gameObject.layer = m_iLayer;

		transform.position = new Vector3(0, 300, 0);

		if (Camera.main) {
			Camera.main.cullingMask = Main.g_iAllVisibleLayer;
		}
		// The camera and light are built only once. Later calls keep their first position, angles
		// and field of view, so a different posi, euler or fFOV on a repeat call has no effect.
		if (null == m_camera) {
			GameObject oCam = new GameObject("cam_layer" + iLayer);
			oCam.transform.position = posi + transform.position;
			oCam.transform.eulerAngles = euler;
			m_camera = oCam.AddComponent<Camera>();
			m_camera.fieldOfView = fFOV;
			m_camera.farClipPlane = 25;

			GameObject oLight = new GameObject("light");
			oLight.transform.parent = oCam.transform;
			oLight.transform.eulerAngles = new Vector3(10.89f, 157f, 355.28f);
			Light light = oLight.AddComponent<Light>();
			// Shifting 1 left by the layer number gives the single-layer bit mask.
			light.cullingMask = 1 << m_iLayer;
			light.type = LightType.Directional;
			light.color = new Color(0.4f, 0.4f, 0.4f, 1f);
			light.intensity = 0.58f;
		}
		// The texture size is fixed by the first call; later sizes only change the camera aspect.
		if (null == m_texture) {
			m_texture = new RenderTexture((int)fWidth, (int)fHeight, 16, RenderTextureFormat.ARGB32);
		}
		m_camera.cullingMask = 1 << m_iLayer;
		m_camera.aspect = fWidth / fHeight;
		m_camera.targetTexture = m_texture;
		m_camera.backgroundColor = Color.clear;
		m_camera.clearFlags = CameraClearFlags.SolidColor;
		// The new camera component is enabled, so beyond this immediate render it keeps redrawing
		// into the texture every frame.
		m_camera.Render();
		return m_texture;
	}
	public static void initRenderLayer(GameObject go, int iLayer) {
		Shader shaderDiffuse = Shader.Find("Diffuse");
		Shader shaderAlphaMaskDiffuse = Shader.Find("Bike/AlphaMaskDiffuse");

		Renderer[] arrRenderer = go.GetComponentsInChildren<Renderer>();
		if (null == arrRenderer) {
			return;
		}
		foreach (Renderer renderer in arrRenderer) {
            // Every child renderer moves to the layer, whether or not its shader is replaced.
            renderer.gameObject.layer = iLayer;
            // A shader is swapped only when its replacement was found.
            if (shaderDiffuse && renderer.material.shader.name == "Transparent/Cutout/Diffuse")
            {
                renderer.material.shader = shaderDiffuse;
            }
            else if (shaderDiffuse && renderer.material.shader.name == "Bike/AlphaMask Cutout Diffuse")
            {
                renderer.material.shader = Shader.Find("Bike/AlphaMask Cutout Diffuse for UI");
            }
			else if(shaderAlphaMaskDiffuse && renderer.material.shader.name == "Self-Illumin/Diffuse") {
				renderer.material.shader = shaderAlphaMaskDiffuse;
			}
			else {
			}
		}
	}
	
	void Update () {
		if (null != m_trans) {
			// The object turns 20 degrees per second about its vertical axis.
			m_trans.Rotate(new Vector3(0,20 * Time.deltaTime,0));
		}
	}

	void OnDisable() {
		if (null != m_camera) {
			m_camera.enabled = false;
		}
		gameObject.SetActive(false);
	}
	void OnDestroy() {
		if (null != m_camera) {
			Destroy(m_camera.gameObject);
		}
		if (null != m_texture) {
			m_texture.Release();
			Destroy(m_texture);
			m_texture = null;
		}
		// The layer returns to 0 so the object is not left on the photo layer.
		gameObject.layer = 0;
	}
	void Awake() {
		m_trans = transform;
	}
}
