/*
 * Runs the stage select screen, with levels in a left column and the chosen level's stages in a
 * right column. Each frame, Updata moves the cursor or switches columns, recolors the active
 * column, loads a stage on OK in the right column, and goes to the equipment scene on cancel. The
 * selection indices and the active column are static, so they survive when the scene is recreated.
 * The stage column is rebuilt after every vertical move so its labels and highlight follow the
 * selected level.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WitchTravel2.Resource;
using System.Collections.ObjectModel;

namespace WitchTravel2.Game
{
	//StageSelectScene.cs
	//ステージセレクトシーン
	internal sealed class StageSelectScene : SelectSceneBase
	{
		private TextWriter[] levelMenu;
		private TextWriter[] stageMenu;
		private static int selectLevelMenuNum;
		private static int selectStageMenuNum;
		/// <summary>
		/// False means the level column is active, true the stage column.
		/// </summary>
		private static bool selectRightMenu;

		internal StageSelectScene()
			: base(StageSelectNum)
		{
			levelMenu = CreateLevelMenu();
			stageMenu = CreateStageMenu();
			BGMPlayer.Instance.Play(BGMPlayer.BGMList.StageSelect);
		}

		//画面描画処理

		private TextWriter[] CreateLevelMenu()
		{
			// One entry per level, the custom level included at index CustomLevel.
			TextWriter[] write = new TextWriter[StageSelectData.StageLevelCount];
			for (int i = 0; i < write.Length; i++)
			{
				TextWriter selectMenu = new TextWriter();
				//選択
				InitSelectMenuColor(i, SelectLevelMenuNum, selectMenu);
				selectMenu.FontSize = 15;
				// Rows start at y=60, 40 apart: index 2 sits at y=140.
				selectMenu.Location = new Point(30, 60 + (i * 40));
				if (i != StageSelectData.LevelList.CustomLevel)
				{
					// Labels count from one, so index 0 reads "レベル1".
					selectMenu.Text = "レベル" + (i + 1);
				}
				else
				{
					selectMenu.Text = "自作レベル";
				}
				write[i] = selectMenu;
			}
			return write;
		}

		private TextWriter[] CreateStageMenu()
		{
			ReadOnlyCollection<int> level = null;	//どのレベルか
			// Picks the list of stage indices belonging to the selected level.
			switch (SelectLevelMenuNum)
			{
				case StageSelectData.LevelList.Level1:
					level = StageSelectData.StageList.Level1Stage;
					break;
				case StageSelectData.LevelList.Level2:
					level = StageSelectData.StageList.Level2Stage;
					break;
				case StageSelectData.LevelList.Level3:
					level = StageSelectData.StageList.Level3Stage;
					break;
				case StageSelectData.LevelList.Level4:
					level = StageSelectData.StageList.Level4Stage;
					break;
				case StageSelectData.LevelList.Level5:
					level = StageSelectData.StageList.Level5Stage;
					break;
				case StageSelectData.LevelList.Level6:
					level = StageSelectData.StageList.Level6Stage;
					break;
				case StageSelectData.LevelList.Level7:
					level = StageSelectData.StageList.Level7Stage;
					break;
				case StageSelectData.LevelList.Level8:
					level = StageSelectData.StageList.Level8Stage;
					break;
				case StageSelectData.LevelList.CustomLevel:
					level = StageSelectData.StageList.CustomStage;
					break;
			}
			TextWriter[] write = new TextWriter[level.Count];	//出力
			for (int i = 0; i < write.Length; i++)
			{
				TextWriter stageMenu = new TextWriter();
				InitSelectMenuColor(i, selectStageMenuNum, stageMenu);
				stageMenu.FontSize = 15;
				// Stage rows sit at x=200 and are 38 apart, slightly tighter than the level rows.
				stageMenu.Location = new Point(200, 60 + (i * 38));
				// The custom level is recognised by reference equality with the CustomStage list.
				if (level != StageSelectData.StageList.CustomStage)//自作レベルか
				{
					string stageText = null;
					// Locked stages show only question marks; unlocked ones get ○ if cleared or ×
					// if not, then a full-width space and the name looked up through level[i].
					if (StageClearData.Instance.CheckLevelAdbentStage(SelectLevelMenuNum, i))
					{
						if (StageClearData.Instance.Level[SelectLevelMenuNum][i])
						{
							stageText = "○";
						}
						else
						{
							stageText = "×";
						}
						stageText += "\u3000" + StageSelectData.Array[level[i]].StageName;
					}
					else
					{
						stageText = "？？？？？？";
					}
					stageMenu.Text = stageText;
				}
				else
				{
					// Custom stages are numbered from zero: "自作ステージ0".
					stageMenu.Text = "自作ステージ" + i;
				}
				write[i] = stageMenu;
			}
			return write;
		}

		internal override void Draw(DrawingContext dc)
		{
			base.Draw(dc);
			for (int i = 0; i < levelMenu.Length; i++)
			{
				// A zero offset is passed because each item's Location already holds its screen
				// position.
				levelMenu[i].Draw(dc, new Point());
			}
			for (int i = 0; i < stageMenu.Length; i++)
			{
				stageMenu[i].Draw(dc, new Point());
			}
		}

		//処理

		internal override void Updata()
		{
			ChangeSelectMenuNum();
			ChangeSelectMenuColor();
			SelectMenuAction();
			NextMenu();
		}
		private void ChangeSelectMenuNum()
		{
			if (MoveKeyWait == 0)
			{
				if (CheckKeyPress(UseKey.DownKey) != KeyPressState.NoPress)
				{
					MenuUpDown(1);
				}
				else if (CheckKeyPress(UseKey.UpKey) != KeyPressState.NoPress)
				{
					MenuUpDown(-1);
				}
				else if (CheckKeyPress(UseKey.RightKey) != KeyPressState.NoPress || CheckKeyPress(UseKey.LeftKey) != KeyPressState.NoPress)
				{
					// Switching columns also starts the key wait but leaves both indices
					// untouched.
					MoveKeyWait = MoveKeyWaitMax;
					selectRightMenu = !selectRightMenu;
				}
			}
			// Runs every frame; the MoveKeyWait setter of SelectSceneBase keeps it from going
			// below 0, so movement is accepted again once the wait has run out.
			MoveKeyWait--;
		}
		private void ChangeSelectMenuColor()
		{
			TextWriter[] menu = null;
			int num = 0;
			if (!selectRightMenu)
			{
				menu = levelMenu;
				num = SelectLevelMenuNum;
			}
			else
			{
				menu = stageMenu;
				num = selectStageMenuNum;
			}
			for (int i = 0; i < menu.Length; i++)
			{
				// Only the active column is recolored; the inactive one keeps its last colors.
				InitSelectMenuColor(i, num, menu[i]);
			}
		}
		private void MenuUpDown(int num)
		{
			if (!selectRightMenu)
			{
				// A new level may have fewer stages, so the stage cursor returns to the top.
				selectStageMenuNum = 0;
				SelectLevelMenuNum += num;
			}
			else
			{
				// Wraps at both ends of the stage list.
				SetSelectStageMenuNum(selectStageMenuNum + num);
			}
			MoveKeyWait = MoveKeyWaitMax;

			// Rebuilt after any vertical move, level or stage, so text and highlight match.
			stageMenu = CreateStageMenu();
		}
		private void SelectMenuAction()
		{
			if (selectRightMenu && CheckKeyPress(UseKey.OkayKey) == KeyPressState.OkayPress)
			{
				switch (SelectLevelMenuNum)
				{
					case StageSelectData.LevelList.CustomLevel://自作
						StageLoading();
						break;
					default:
						// Normal stages load only once unlocked; custom stages need no check.
						if (StageClearData.Instance.CheckLevelAdbentStage(SelectLevelMenuNum, selectStageMenuNum))
						{
							StageLoading();
						}
						break;
				}
			}			
		}
		private void StageLoading()
		{
			int levelNum = SelectLevelMenuNum;
			int stageNum = selectStageMenuNum;
			var stageData = StageData.Instance;
			if (stageData != null)
			{
				// Reselecting the loaded stage keeps it and the player's current area; any other
				// choice resets the area to 0 and builds a fresh stage.
				if (stageData.LevelNum != levelNum || stageData.StageNum != stageNum)
				{
					MapObjectState.Player.Instance.NowAreaNumber = 0;
					InitStage(levelNum, stageNum);
				}
			}
			else
			{
				InitStage(levelNum, stageNum);
			}
			Display.Scene = new StageScene(true);
		}
		private void InitStage(int levelNum, int stageNum)
		{
			var stageData = new StageData(levelNum, stageNum);
			var player = MapObjectState.Player.Instance;
			// The player starts in area 0 at that area's first start point.
			StageData.IDObject playerStartPoint = stageData.AreaDataList[0].MapObjectData.PlayerStartPoint[0];
			player.StartAreaNumber = 0;
			player.StartPoint = new Point(playerStartPoint.X, playerStartPoint.Y);
			// Published last, after the player's start data is set.
			StageData.Instance = stageData;
		}
		private void NextMenu()
		{
			if (CheckKeyPress(UseKey.CancelKey) == KeyPressState.OkayPress)
			{
				Display.Scene = new EquipChangeScene();
			}
		}
		//その他

		private void SetSelectStageMenuNum(int num)
		{
			// With 5 stages, -1 wraps to 4 and 5 wraps to 0.
			if (num < 0)
			{
				num = stageMenu.Length - 1;
			}
			else if (num > stageMenu.Length-1)
			{
				num = 0;
			}
			selectStageMenuNum = num;
		}

		private static int SelectLevelMenuNum
		{
			get
			{
				return selectLevelMenuNum;
			}
			set
			{
				// Wraps over the level list: past CustomLevel goes to Level1, below 0 goes to
				// CustomLevel.
				if (value > StageSelectData.LevelList.CustomLevel)
				{
					value = StageSelectData.LevelList.Level1;
				}
				else if (value < 0)
				{
					value = StageSelectData.LevelList.CustomLevel;
				}
				selectLevelMenuNum = value;
			}
		}
	}
}
