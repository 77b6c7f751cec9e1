/*
 * Feeds a scene Light's settings into global shader properties while the Light component itself is
 * disabled and its culling mask cleared. Start caches the Light and Transform and pushes values
 * once; with ExecuteInEditMode this also runs in the editor. Update repeats the push only when
 * _RefreshParamsAlways is set. SetShaderParams compares each value with a cached copy and writes
 * the global only when it changed: directional lights send direction, point lights position and
 * range, and spot lights all four.
 */
using UnityEngine;

[ExecuteInEditMode]
internal class IzLightParamsBridge : MonoBehaviour
{

    protected Light m_kLight;
    protected Transform m_kLightTRS;
    public bool _RefreshParamsAlways;

    public string _LightInvDir = "G_InvLightDir";
    public string _LightPosition = "G_LightPos";
    public string _LightIntensity = "G_LightIntensity";
    public string _LightColor = "G_LightColor";
    public string _LightRange = "G_LightRange";
    public string _LightSpotAngle = "G_LightSpotAngle";

    /// <summary>
    /// Last values sent; they start at zero and black, so the first call writes every setting that
    /// differs from those.
    /// </summary>
    float OrgLightIntensity;
    Color OrgLightColor;
    Vector3 OrgLightInvDir;
    Vector3 OrgLightPosition;
    float OrgLightRange;
    float OrgLightSpotAngle;
	
	void Start()
    {
        m_kLight = GetComponent<Light>();
        // Disabled and with culling mask 0, the Light lights no renderer itself and serves only as
        // a source of settings.
        m_kLight.enabled = false;
        m_kLight.cullingMask = 0;
		m_kLightTRS = transform;
        SetShaderParams();

	}
    void SetShaderParams()
    {
		if (OrgLightIntensity != m_kLight.intensity)
		{
			OrgLightIntensity = m_kLight.intensity;
            // Intensity is doubled for the shader, so 0.5 arrives as 1.0, while the cache keeps
            // the undoubled value.
            Shader.SetGlobalFloat(_LightIntensity, m_kLight.intensity * 2f);
		}
		if (!m_kLight.color.Equals(OrgLightColor))
		{
			OrgLightColor = m_kLight.color;
            Shader.SetGlobalColor(_LightColor, m_kLight.color);
		}
        if (m_kLight.type == LightType.Directional)
        {
			// Shaders receive the direction toward the light, the negated forward vector; spot
			// lights share this cache field.
			if (OrgLightInvDir != -m_kLightTRS.forward)
			{
				OrgLightInvDir = -m_kLightTRS.forward;
                Shader.SetGlobalVector(_LightInvDir, -m_kLightTRS.forward);
			}
		}
        else if (m_kLight.type == LightType.Point)
        {
			if (OrgLightPosition != m_kLightTRS.position)
			{
				OrgLightPosition = m_kLightTRS.position;
				Shader.SetGlobalVector(_LightPosition, m_kLightTRS.position);
			}
			if (OrgLightRange != m_kLight.range)
			{
				OrgLightRange = m_kLight.range;
                Shader.SetGlobalFloat(_LightRange, m_kLight.range);
			}
		}
        else if (m_kLight.type == LightType.Spot)
        {
			if (OrgLightInvDir != -m_kLightTRS.forward)
			{
				OrgLightInvDir = -m_kLightTRS.forward;
                Shader.SetGlobalVector(_LightInvDir, -m_kLightTRS.forward);
			}
			if (OrgLightPosition != m_kLightTRS.position)
			{
				OrgLightPosition = m_kLightTRS.position;
				Shader.SetGlobalVector(_LightPosition, m_kLightTRS.position);
			}
			if (OrgLightRange != m_kLight.range)
			{
				OrgLightRange = m_kLight.range;

                Shader.SetGlobalFloat(_LightRange, m_kLight.range);
			}
			if (OrgLightSpotAngle != m_kLight.spotAngle)
			{
				OrgLightSpotAngle = m_kLight.spotAngle;
				Shader.SetGlobalFloat(_LightSpotAngle, m_kLight.spotAngle);
			}
		}

    }
	void Update()
	{
        if (!_RefreshParamsAlways) return;
        if (m_kLight == null) return;

        SetShaderParams();    
    }
	

}
