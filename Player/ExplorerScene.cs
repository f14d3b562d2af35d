// The player's explorer scene: the game objects and scripts the explorer starts with.
static class ExplorerScene {
	public static void Build(string dataDir) {
		System.Console.WriteLine("The explorer scene is not there yet.");
	}
}
