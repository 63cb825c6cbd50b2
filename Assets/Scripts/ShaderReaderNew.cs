/*
 * Applies a stored shader parameter set to this object's material and can read the material's
 * current values back out. colorIndex picks the entry in ShaderDataNewManager. LoadParameters
 * copies that entry onto the material unless materialColorIndex shows it is already applied.
 * GetParameters builds a new ShaderParametersNew from the material under colorIndex, a form
 * SaveParameter accepts.
 */
using UnityEngine;

public class ShaderReaderNew : MonoBehaviour
{
	public int colorIndex = 1;

	/// <summary>
	/// Index last written to the material; starting at -1 keeps the first LoadParameters call from
	/// being skipped.
	/// </summary>
	private int materialColorIndex = -1;

	private void Awake()
	{
		LoadParameters();
	}

	public void SetColorIndex(int index, bool isLoadFromFile)
	{
		colorIndex = index;
		// With false, the index is only recorded and takes effect at the next LoadParameters call.
		if (isLoadFromFile)
		{
			LoadParameters();
		}
	}

	public ShaderParametersNew GetParameters()
	{
		Material material = GetComponent<Renderer>().material;
		if (material == null)
		{
			Debug.LogError("shader reader material is null!");
			return null;
		}
		ShaderParametersNew shaderParametersNew = new ShaderParametersNew();
		shaderParametersNew.index = colorIndex;
		shaderParametersNew.mainColor = material.GetColor("_Color");
		shaderParametersNew.specColor = material.GetColor("_SpecColor");
		shaderParametersNew.specOffset = material.GetVector("_SpecOffset");
		shaderParametersNew.specRange = material.GetFloat("_SpecRange");
		shaderParametersNew.shininess = material.GetFloat("_Shininess");
		shaderParametersNew.reflAmount = material.GetFloat("_ReflAmount");
		shaderParametersNew.rimPower = material.GetFloat("_RimPower");
		shaderParametersNew.shlightingScale = material.GetFloat("_SHLightingScale");
		return shaderParametersNew;
	}

	public void SetLightScale(float scale)
	{
		Material material = GetComponent<Renderer>().material;
		// materialColorIndex is not cleared here, so a later LoadParameters with the same index
		// leaves this scale in place.
		material.SetFloat("_SHLightingScale", scale);
	}

	public void LoadParameters()
	{
		if (materialColorIndex == colorIndex)
		{
			return;
		}
		Material material = GetComponent<Renderer>().material;
		if (material == null)
		{
			Debug.LogError("shader reader material is null!");
			return;
		}
		ShaderParametersNew shaderParameter = ShaderDataNewManager.Instance.GetShaderParameter(colorIndex);
		if (shaderParameter == null)
		{
			// The cached index stays unchanged, so a later call with the same colorIndex tries the
			// lookup again.
			Debug.LogError(" shader color Index is not found!: " + colorIndex);
			return;
		}
		materialColorIndex = colorIndex;
		material.SetColor("_Color", shaderParameter.mainColor);
		material.SetColor("_SpecColor", shaderParameter.specColor);
		material.SetVector("_SpecOffset", shaderParameter.specOffset);
		material.SetFloat("_SpecRange", shaderParameter.specRange);
		material.SetFloat("_Shininess", shaderParameter.shininess);
		material.SetFloat("_ReflAmount", shaderParameter.reflAmount);
		material.SetFloat("_RimPower", shaderParameter.rimPower);
		material.SetFloat("_SHLightingScale", shaderParameter.shlightingScale);
	}
}
