/// <summary>
/// Tells a quad controller which layout it belongs to: category or begin-to-end.
/// </summary>
public enum VisualizerType {
	Category,
	BeginToEnd
};
