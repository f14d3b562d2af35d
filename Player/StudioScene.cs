// The player's studio scene: the game objects and scripts the studio starts with.
static class StudioScene {
	public static void Build(string dataDir) {
		System.Console.WriteLine("The studio scene is not there yet.");
	}
}
