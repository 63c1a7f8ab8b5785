/// <summary>
/// The level types, numbered as GlobalVariables.levelTypes stores them.
/// </summary>
public enum Modes {
	regular,
	timeAttack,
	pictures,
	silhouettes,
	anagram,
	flashlight,
	sceneParts,
	findTheDifference,
	mosaicGame,
	memoryGame,
	storyMode
}
