using UnityEngine;
using data;

/// <summary>
/// The colour of each word class, for the word list, the slots and the quads.
/// </summary>
public class ColorsForWoordSoorten : MonoBehaviour
{
	/// <summary>
	/// One colour per WoordSoort, indexed by its enum value. The defaults are all different: the
	/// hue turns by 0.31 of the colour wheel from one word class to the next, so the classes of one
	/// language lie far apart.
	/// </summary>
	public Color[] colors = CreateDefaultColors();

	/// <summary>
	/// Used for a word class beyond the end of colors.
	/// </summary>
	public Color missingColor = Color.gray;

	public ColorsForWoordSoorten()
	{
		Instance = this;
	}

	public static ColorsForWoordSoorten Instance { get; private set; }

	public Color GetColor(WoordSoort woordSoort)
	{
		int index = (int)woordSoort;
		if (colors == null || index < 0 || index >= colors.Length) {
			return missingColor;
		}
		return colors[index];
	}

	private static Color[] CreateDefaultColors()
	{
		int count = System.Enum.GetValues(typeof(WoordSoort)).Length;
		Color[] defaults = new Color[count];
		for (int i = 0; i < count; i++) {
			float hue = (i * 0.31f) % 1f;
			// Alternating saturation and brightness keeps black text readable and separates
			// classes whose hues come close.
			float saturation = i % 2 == 0 ? 0.4f : 0.7f;
			float value = i % 3 == 0 ? 0.8f : 0.95f;
			defaults[i] = FromHSV(hue, saturation, value);
		}
		return defaults;
	}

	private static Color FromHSV(float h, float s, float v)
	{
		float sector = h * 6f;
		int i = (int)sector % 6;
		float f = sector - (int)sector;
		float p = v * (1f - s);
		float q = v * (1f - s * f);
		float t = v * (1f - s * (1f - f));
		switch (i) {
			case 0: return new Color(v, t, p, 1f);
			case 1: return new Color(q, v, p, 1f);
			case 2: return new Color(p, v, t, 1f);
			case 3: return new Color(p, q, v, 1f);
			case 4: return new Color(t, p, v, 1f);
			default: return new Color(v, p, q, 1f);
		}
	}
}
