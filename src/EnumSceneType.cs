/*
 * Scenes the game switches between, with None as the first value.
 */
using System;

public enum EnumSceneType
{
	None,
	MainScene,
	LevelScene,
	GameScene,
	LevelEditor
}
