/// <summary>
/// Measures text for a TextRenderer: every line is lineHeight font pixels high.
/// </summary>
[System.Serializable]
public class TextRendererFont
{
	public float lineHeight = 30f;

	public float CalculateHeight (string text)
	{
		if (string.IsNullOrEmpty(text))
			return 0f;
		return text.Split('\n').Length * lineHeight;
	}
}
