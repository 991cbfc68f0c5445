public class GRData {
	
	// the box a boss moves in
	public const float gameMinWidth = 1f;
	public const float gameMaxWidth = 1.35f;
	public const float gameMaxHeight = 0.8f;
}
