/*
 * Registers builders for the four cutscene scenes: both prologue parts, stage 1's opening drive
 * and the epilogue. Each builder calls Common, adds its cutscene controller and wires the
 * controller's fields to objects it creates. The helpers below make the shared pieces: speech
 * bubbles, a dialog box prefab, skip and next hints on the camera, colour-swapped character
 * sprites and self-destroying explosions. Several helpers fill a second field through out
 * parameters, so one call sets two or three of the controller's fields at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cutscenes: the prologue's two parts, the opening of stage 1 and the epilogue.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Each entry is a lambda, so none of its objects exist until that scene's builder is invoked.
	/// </summary>
	static partial void Cutscenes()
	{
		builders["Scene_02_Prologue_Part1"] = () =>
		{
			Common();
			CutscenePrologueControllerPart1 cutscene = Add<CutscenePrologueControllerPart1>("Cutscene Prologue Part 1");
			cutscene.cartoonSquares.Add(Add<SpriteRenderer>("Cartoon Square 01").transform);
			// The single panel starts 20 units below the centre, off the bottom of the view.
			cutscene.cartoonSquares[0].localPosition = new Vector3(0f, -20f, 0f);
			// One call sets three fields: the returned text that types the lines, and, through
			// out, the bubble's transform and its next indicator.
			cutscene.vampireText = Bubble("Vampire Dialog", new Vector3(0f, -4f, 0f), out cutscene.vampireDialog, out cutscene.vampireNextIndicator);
			// The lines go into the list in the order given, each pairing a speaker with a
			// bracketed text key.
			cutscene.dialogMessages = Lines((DialogMessage.Character.Vampire, "[PROLOGUE_VAMPIRE_01]"), (DialogMessage.Character.Vampire, "[PROLOGUE_VAMPIRE_02]"));
			cutscene.controllerInstructionSkip = Instructions(out cutscene.controllerInstructionNext);
		};

		builders["Scene_02_Prologue_Part2"] = () =>
		{
			Common();
			CutscenePrologueControllerPart2 cutscene = Add<CutscenePrologueControllerPart2>("Cutscene Prologue Part 2");
			cutscene.mainContainer = Add<Transform>("Main Container");
			// Six panels, two to each screen of the container, enter from below.
			for (int i = 0; i < 6; i++)
			{
				// Parenting to the main container makes the localPosition below relative to it, so
				// moving the container carries every panel.
				cutscene.cartoonSquares.Add(Add<SpriteRenderer>("Cartoon Square 0" + (i + 1), cutscene.mainContainer).transform);
				// Integer division pairs the panels per 32-unit screen and even indices sit left:
				// i 0 gives x -6, i 1 gives 6, i 2 gives 26, i 5 gives 70.
				cutscene.cartoonSquares[i].localPosition = new Vector3(32f * (i / 2) + (i % 2 == 0 ? -6f : 6f), -20f, 0f);
			}
			cutscene.jamesText = Bubble("James Dialog", new Vector3(-4f, -4f, 0f), out cutscene.jamesDialog, out cutscene.jamesNextIndicator);
			cutscene.dominikaText = Bubble("Dominika Dialog", new Vector3(4f, -4f, 0f), out cutscene.dominikaDialog, out cutscene.dominikaNextIndicator);
			cutscene.dialogMessages = Lines((DialogMessage.Character.James, "[PROLOGUE_JAMES_01]"), (DialogMessage.Character.Dominika, "[PROLOGUE_DOMINIKA_01]"), (DialogMessage.Character.James, "[PROLOGUE_JAMES_02]"));
			cutscene.controllerInstructionSkip = Instructions(out cutscene.controllerInstructionNext);
		};

		builders["Level_01_00"] = () =>
		{
			Common();
			Add<ColorScheme>("Color Scheme");
			Add<ObjectSpawner>("Object Spawner").explosion16x16Fragment01Prefab = Fragment("Explosion 16x16 Fragment 01");

			CutsceneStage0100Controller cutscene = Add<CutsceneStage0100Controller>("Cutscene Stage 01-00");
			cutscene.scrollerLayered = Add<ScrollerLayered>("Background");
			cutscene.scrollerLayered.scrollerLayers.Add(new ScrollerLayered.ScrollerLayer { layerTransform = Add<SpriteRenderer>("Street", cutscene.scrollerLayered.transform).transform, speed = 32f, width = 32f });
			cutscene.explosion32x32Prefab = Explosion("Explosion 32x32");
			cutscene.explosion16x16Prefab = Explosion("Explosion 16x16");

			// The car drives in from the left; the boss's bullets hit it as it backs away to the right.
			Stage0100Car car = Add<Stage0100Car>("Car");
			car.tag = "Player";
			// It starts 24 units left of carTargetPosition on the same y of -12, so it only
			// travels along x.
			car.transform.position = new Vector3(-24f, -12f, 0f);
			car.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(9f, 3f);
			car.cutsceneStage0100Controller = cutscene;
			cutscene.carTransform = car.transform;
			cutscene.carTargetPosition = new Vector3(0f, -12f, 0f);
			// The spawner sits on the car itself and is switched off, so its 32x32 explosions
			// start only once the controller enables it.
			cutscene.carExplosionSpawner = car.gameObject.AddComponent<ExplosionSpawner>();
			cutscene.carExplosionSpawner.explosionPrefab = cutscene.explosion32x32Prefab;
			cutscene.carExplosionSpawner.enabled = false;
			// All six riders are children of the car and hidden by Rider's default, so they move
			// with it and only the chosen ones are shown.
			cutscene.player01Driver = Rider("Player 01 Driver", car.transform);
			cutscene.player02Driver = Rider("Player 02 Driver", car.transform);
			cutscene.player03Driver = Rider("Player 03 Driver", car.transform);
			cutscene.player01Hitchhiker = Rider("Player 01 Hitchhiker", car.transform);
			cutscene.player02Hitchhiker = Rider("Player 02 Hitchhiker", car.transform);
			cutscene.player03Hitchhiker = Rider("Player 03 Hitchhiker", car.transform);

			WalkerDancer walker = Add<WalkerDancer>("Walker Dancer");
			walker.transform.position = new Vector3(12f, -12f, 0f);
			walker.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			walker.playDeathSound = true;

			cutscene.bossTransform = Add<SpriteRenderer>("Boss 01").transform;
			cutscene.bossTransform.position = new Vector3(-32f, -4f, 0f);
			cutscene.bossTargetPosition = new Vector3(-12f, -4f, 0f);
			// At local zero the bullets leave from the boss sprite's own position.
			cutscene.bossAttackSpawnPosition = Add<Transform>("Attack Spawn Position", cutscene.bossTransform);
			cutscene.bossAttackSpawnPosition.localPosition = Vector3.zero;
			// This bullet is a separate prefab with its own throw force of 34 and a 45-degree
			// direction; its Controller2D keeps its default collision mask.
			cutscene.bossBulletPrefab = Prefab<Boss01Bullet>("Boss 01 Bullet");
			cutscene.bossBulletPrefab.throwForce = 34f;
			cutscene.bossBulletPrefab.direction = new Vector2(1f, 1f);
			cutscene.bossBulletPrefab.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			cutscene.bossBulletPrefab.gameObject.AddComponent<Controller2D>();

			cutscene.dialogPrefab = DialogBox();
			// Each dialog state types one line, its key made from the driver's name.
			cutscene.dialogMessages = Lines((DialogMessage.Character.James, ""));
			cutscene.controllerInstructionSkip = Instructions(out cutscene.controllerInstructionNext);
		};

		builders["Scene_99_Epilogue"] = () =>
		{
			Common();
			Add<ColorScheme>("Color Scheme");
			CutsceneEpilogueController cutscene = Add<CutsceneEpilogueController>("Cutscene Epilogue");
			cutscene.layer0Transform = Add<SpriteRenderer>("Layer 0 - Sky").transform;
			// The target heights step by 8 per layer, 8, 16 and 24, from the sky to the ground.
			cutscene.layer0TargetPosition = new Vector3(0f, 8f, 0f);
			cutscene.layer1Transform = Add<SpriteRenderer>("Layer 1 - Hill").transform;
			cutscene.layer1TargetPosition = new Vector3(0f, 16f, 0f);
			cutscene.layer2Transform = Add<Transform>("Layer 2 - Ground + Characters");
			cutscene.layer2TargetPosition = new Vector3(0f, 24f, 0f);
			cutscene.swapColors = true;
			// Passing true keeps all three characters visible from the start, unlike the hidden
			// riders of the car.
			cutscene.colorSwapJames = Rider("James", cutscene.layer2Transform, true);
			cutscene.colorSwapLulu = Rider("Lulu", cutscene.layer2Transform, true);
			cutscene.colorSwapDominika = Rider("Dominika", cutscene.layer2Transform, true);

			cutscene.creditsTransform = Add<Transform>("Credits");
			// The credits travel 80 units, from 40 below to 40 above.
			cutscene.creditsStartPosition = new Vector3(0f, -40f, 0f);
			cutscene.creditsTargetPosition = new Vector3(0f, 40f, 0f);
			cutscene.textTitles = Add<TextMesh>("Titles", cutscene.creditsTransform);
			// One bracketed key per line, the newlines keeping them on separate rows.
			cutscene.textTitles.text = "[CREATED_BY]\n[GAME_DESIGN]\n[PROGRAMMER]\n[ARTIST]\n[MUSIC_BY]\n[SPECIAL_THANKS]";
			cutscene.textNames = Add<TextMesh>("Names", cutscene.creditsTransform);
			cutscene.textNames.text = "[FAMILY_FRIENDS]\n[THANKS_FOR_PLAYING]\n[HAPPY_HALLOWEEN]";
			// The transform is created at its default position, so it is placed at the start
			// position here.
			cutscene.creditsTransform.position = cutscene.creditsStartPosition;
			cutscene.darkBackground = Add<SpriteRenderer>("Dark Background");
			cutscene.darkBackground.color = Color.black;

			cutscene.jamesText = Bubble("James Dialog", new Vector3(-4f, -4f, 0f), out cutscene.jamesDialog, out cutscene.jamesNextIndicator);
			cutscene.dominikaText = Bubble("Dominika Dialog", new Vector3(4f, -4f, 0f), out cutscene.dominikaDialog, out cutscene.dominikaNextIndicator);
			cutscene.dialogMessages = Lines((DialogMessage.Character.James, "[EPILOGUE_JAMES_01]"), (DialogMessage.Character.Dominika, "[EPILOGUE_DOMINIKA_01]"));
			cutscene.controllerInstructionSkip = Instructions(out cutscene.controllerInstructionNext);
		};
	}

	/// <summary>
	/// A speech box: who speaks, the typed line and the next indicator.
	/// </summary>
	static Dialog DialogBox()
	{
		// A prefab rather than a scene object; in this file only stage 1's opening uses it.
		Dialog dialog = Prefab<Dialog>("Dialog");
		dialog.textCharacterName = Add<TextMesh>("Character Name", dialog.transform);
		dialog.textDialogMessage = Add<TextMesh>("Dialog Message", dialog.transform);
		dialog.textDialogMessage.gameObject.AddComponent<TextMeshController>();
		dialog.textNextIndicator = Add<TextMesh>("Next Indicator", dialog.transform);
		dialog.textNextIndicator.text = ">";
		return dialog;
	}

	static List<DialogMessage> Lines(params (DialogMessage.Character character, string key)[] lines)
	{
		// A new list on each call, so no two cutscenes share one.
		List<DialogMessage> dialogMessages = new List<DialogMessage>();
		foreach ((DialogMessage.Character character, string key) in lines)
		{
			dialogMessages.Add(new DialogMessage { character = character, dialogText = key });
		}
		return dialogMessages;
	}

	/// <summary>
	/// A speech bubble, hidden until its first line: the text that types the lines and the indicator
	/// shown when a line is done.
	/// </summary>
	static TextMesh Bubble(string name, Vector3 position, out Transform dialog, out TextMesh nextIndicator)
	{
		dialog = Add<Transform>(name);
		TextMesh text = Add<TextMesh>("Text", dialog);
		text.gameObject.AddComponent<TextMeshController>();
		nextIndicator = Add<TextMesh>("Next Indicator", dialog);
		nextIndicator.text = ">";
		// The children keep their default local positions, so placing the parent moves the text
		// and indicator together.
		dialog.position = position;
		// The whole bubble starts inactive, so nothing shows until the controller activates it for
		// a line.
		dialog.gameObject.SetActive(false);
		return text;
	}

	/// <summary>
	/// The skip and next hints at the bottom right of the camera, hidden until the dialog begins;
	/// next lines up beside skip.
	/// </summary>
	static ControllerInstruction Instructions(out ControllerInstruction next)
	{
		// Skip is made first so that next can refer to it as the hint it waits for.
		ControllerInstruction skip = Instruction("Controller Instruction Skip", "Cancel", "[SKIP]");
		next = Instruction("Controller Instruction Next", "Confirm", "[NEXT]");
		next.waitForThisController = skip;
		return skip;
	}

	static ControllerInstruction Instruction(string name, string actionName, string label)
	{
		// Both hints are children of the main camera at the same local offset, 7 below its centre
		// and 10 ahead of it, so they stay on screen while the camera moves.
		ControllerInstruction instruction = Add<ControllerInstruction>(name, Camera.main.transform);
		instruction.actionName = actionName;
		instruction.alignment = ControllerInstruction.Alignment.Right;
		instruction.textLabel = Add<TextMesh>("Label", instruction.transform);
		instruction.textLabel.text = label;
		instruction.textLabel.gameObject.AddComponent<StringLocalization>();
		instruction.transform.localPosition = new Vector3(0f, -7f, 10f);
		instruction.gameObject.SetActive(false);
		return instruction;
	}

	/// <summary>
	/// A character sprite that takes its colour scheme through ColorSwap; a rider is hidden until chosen.
	/// </summary>
	static ColorSwap Rider(string name, Transform parent, bool active = false)
	{
		ColorSwap colorSwap = ColorSwapOn(Add<SpriteRenderer>(name, parent));
		// Inactive by default; only the epilogue passes true.
		colorSwap.gameObject.SetActive(active);
		return colorSwap;
	}

	/// <summary>
	/// A ColorSwap that paints the renderer in the character's colour scheme.
	/// </summary>
	static ColorSwap ColorSwapOn(SpriteRenderer spriteRenderer)
	{
		ColorSwap colorSwap = spriteRenderer.gameObject.AddComponent<ColorSwap>();
		// The ColorSwap's list holds the same renderer that the ColorSwap sits on.
		colorSwap.spriteRenderers.Add(spriteRenderer);
		return colorSwap;
	}

	/// <summary>
	/// An explosion whose clip ends by destroying it.
	/// </summary>
	static GameObject Explosion(string name)
	{
		ExplosionEffect explosion = Prefab<ExplosionEffect>(name);
		explosion.gameObject.AddComponent<SpriteRenderer>();
		// The Destroy event is at 0.5 s, the full length of the state, so it fires as the
		// explosion ends.
		explosion.gameObject.AddComponent<Animator>().AddState("Explosion", 0.5f, (0.5f, "Destroy"));
		return explosion.gameObject;
	}
}
