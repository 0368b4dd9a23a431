/*
 * Records which stages of eight levels are cleared and decides from those flags whether a stage
 * may be entered. Level holds one bool per stage: six stages in each of levels 1 to 6, one in
 * level 7 and five in level 8, 42 in all. CheckLevelAdbentStage dispatches to a per-level rule.
 * Within a level, stages open in sequence or once the previous level's last stage is cleared, and
 * a level's last stage opens after enough of its stages are cleared. Level 8 opens only when every
 * stage of levels 1 to 7 is cleared. Save and Load move the flags one per line in the same order.
 */
using System;
using System.IO;

namespace WitchTravel2.Game
{
	/// <summary>
	/// いわゆる実績を管理するクラスです
	/// </summary>
	sealed class StageClearData
	{
		//ステージ数を準備
		//ゲームを起動するとき
		//ゲーム内の実績確認で確認をするとき
		//に使うと思われる
		/// <summary>
		/// レベル１
		/// </summary>
		internal const int Level1 = 0;
		/// <summary>
		/// レベル２
		/// </summary>
		internal const int Level2 = 1;
		/// <summary>
		/// レベル３
		/// </summary>
		internal const int Level3 = 2;
		/// <summary>
		/// レベル４
		/// </summary>
		internal const int Level4 = 3;
		/// <summary>
		/// レベル５
		/// </summary>
		internal const int Level5 = 4;
		/// <summary>
		/// レベル６
		/// </summary>
		internal const int Level6 = 5;
		/// <summary>
		/// レベル７
		/// </summary>
		internal const int Level7 = 6;
		/// <summary>
		/// レベル８
		/// </summary>
		internal const int Level8 = 7;
		/// <summary>
		/// レベル１のステージ数
		/// </summary>
		private const int level1StageCount = 6;
		/// <summary>
		/// レベル２のステージ数
		/// </summary>
		private const int level2StageCount = 6;
		/// <summary>
		/// レベル３のステージ数
		/// </summary>
		private const int level3StageCount = 6;
		/// <summary>
		/// レベル４のステージ数
		/// </summary>
		private const int level4StageCount = 6;
		/// <summary>
		/// レベル５のステージ数
		/// </summary>
		private const int level5StageCount = 6;
		/// <summary>
		/// レベル６のステージ数
		/// </summary>
		private const int level6StageCount = 6;
		/// <summary>
		/// レベル７のステージ数
		/// </summary>
		private const int level7StageCount = 1;
		/// <summary>
		/// レベル８のステージ数
		/// </summary>
		private const int level8StageCount = 5;
		/// <summary>
		/// Single shared instance; the constructor builds the jagged array before Reset runs over
		/// it.
		/// </summary>
		internal static readonly StageClearData Instance = new StageClearData();
		/// <summary>
		/// Level[level][stage] is true once that stage counts as cleared; the array lengths are
		/// fixed and only the flags change.
		/// </summary>
		internal readonly bool[][] Level;
		/// <summary>
		/// 探検できるステージかどうかのチェック
		/// </summary>
		/// <param name="levelNum">レベル数</param>
		/// <param name="stageNum">ステージ数</param>
		/// <returns>訪れていいならtrue</returns>
		internal bool CheckLevelAdbentStage(int levelNum, int stageNum)
		{
			// A level outside Level1..Level8 throws ArgumentException here; an unknown stage
			// throws from CheckStageError.
			switch (levelNum)
			{
				case Level1:
					return CheckLevel1AdventStage(stageNum);
				case Level2:
					return CheckLevel2AdventStage(stageNum);
				case Level3:
					return CheckLevel3AdventStage(stageNum);
				case Level4:
					return CheckLevel4AdventStage(stageNum);
				case Level5:
					return CheckLevel5AdventStage(stageNum);
				case Level6:
					return CheckLevel6AdventStage(stageNum);
				case Level7:
					return CheckLevel7AdventStage(stageNum);
				case Level8:
					return CheckLevel8AdventStage(stageNum);
				default:
					throw new ArgumentException("レベル" + levelNum + "はありません");
			}
		}
		/// <summary>
		/// レベル１へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel1AdventStage(int stageNum)
		{
			bool[] level1StageArray = Level[Level1];
			//配列の最後から１つ前以外まで見る
			switch (stageNum)
			{
				// Stage 0 is always open and stages 1 and 2 each need the stage before. Stages 3,
				// 4 and 5 all open once stage 2 is cleared.
				case 0: return true;
				case 1: return level1StageArray[0]; // lvl1 - stage0
				case 2: return level1StageArray[1]; // lvl1 - stage1
				//3、4、5ステージは行けるように
				case 3:
				case 4:
				case 5: return level1StageArray[2]; // lvl1 - stage2
				default: throw CheckStageError(Level1, stageNum);
			}
		}
		/// <summary>
		/// レベル２へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel2AdventStage(int stageNum)
		{
			switch (stageNum)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				// Stages 0 to 4 open once level 1's last stage is cleared, and stage 5 needs at
				// least 3 cleared stages in level 2. Levels 3 and 4 repeat this pattern with the
				// same threshold.
				case 4: return CheckBossStageClear(Level1);
				case 5: return CheckAdventBossStage(Level2, 3);
				default: throw CheckStageError(Level2, stageNum);
			}
		}
		/// <summary>
		/// レベル３へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel3AdventStage(int stageNum)
		{
			switch (stageNum)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4: return CheckBossStageClear(Level2);
				case 5: return CheckAdventBossStage(Level3, 3);
				default: throw CheckStageError(Level3, stageNum);
			}
		}
		/// <summary>
		/// レベル４へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel4AdventStage(int stageNum)
		{
			switch (stageNum)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4: return CheckBossStageClear(Level3);
				case 5: return CheckAdventBossStage(Level4, 3);
				default: throw CheckStageError(Level4, stageNum);
			}
		}
		/// <summary>
		/// レベル５へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel5AdventStage(int stageNum)
		{
			switch (stageNum)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
					return CheckBossStageClear(Level4);
				// For levels 5 and 6 the last stage needs 4 cleared stages instead of 3.
				case 5: return CheckAdventBossStage(Level5, 4);
				default: throw CheckStageError(Level5, stageNum);
			}
		}
		/// <summary>
		/// レベル６へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel6AdventStage(int stageNum)
		{
			switch (stageNum)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4: return CheckBossStageClear(Level5);
				case 5: return CheckAdventBossStage(Level6, 4);
				default: throw CheckStageError(Level6, stageNum);
			}
		}
		/// <summary>
		/// レベル７へ挑戦できるか
		/// </summary>
		/// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		/// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel7AdventStage(int stageNum)
		{
			switch (stageNum)
			{
				// The single stage of level 7 opens when level 6's last stage is cleared.
				case 0: return CheckBossStageClear(Level6);
				default: throw CheckStageError(Level7, stageNum); 
			}
		}/// <summary>
		 /// レベル８へ挑戦できるか
		 /// </summary>
		 /// <param name="stageNum">挑戦できるか知りたいステージの番号</param>
		 /// <returns>挑戦できるならtrue</returns>
		private bool CheckLevel8AdventStage(int stageNum)
		{
			bool[] level8StageArray = Level[Level8];
			switch (stageNum)
			{
				// Stage 0 needs every stage of levels 1 to 7, and each later stage needs the one
				// before it. No rule here reads level 8's own last flag.
				case 0: return CheckAdventFinalLevel();
				case 1: return level8StageArray[0];
				case 2: return level8StageArray[1];
				case 3: return level8StageArray[2];
				case 4: return level8StageArray[3];
				default: throw CheckStageError(Level8, stageNum);
			}
		}
		/// <summary>
		/// ステージ指定がおかしい時に飛ばす例外
		/// </summary>
		/// <param name="levelNum">レベル数</param>
		/// <param name="stageNum">ステージ数</param>
		private ArgumentException CheckStageError(int levelNum, int stageNum)
		{
			// The exception is thrown here, so the throw at each call site is never reached.
			throw new ArgumentException("レベル" + levelNum + "に" + stageNum + "番のステージはありません");
		}
		/// <summary>
		/// ボスステージに挑戦できるか確認する
		/// </summary>
		private bool CheckAdventBossStage(int levelNum, int count)
		{
			// Counts every cleared flag of the level, including the last stage itself, against the
			// threshold. With stages 0, 2 and 4 cleared, 3 - 3 = 0 and the stage opens for a
			// threshold of 3.
			bool[] levelStageArray = Level[levelNum];
			for (int i = 0; i < levelStageArray.Length; i++)
			{
				if (levelStageArray[i]) count--;
			}
			return count <= 0;
		}
		/// <summary>
		/// エンディングに挑戦できるか確認する
		/// </summary>
		private bool CheckAdventFinalLevel()
		{
			int levelCount = 0;
			// Level7 is index 6, so indices 0 to 6 are checked. The first uncleared flag returns
			// false, so 36 of the 37 flags cleared still gives false.
			while (levelCount <= Level7)
			{
				for (int i = 0; i < Level[levelCount].Length; i++)
				{
					if (!(Level[levelCount][i])) return false;
				}
				levelCount++;
			}
			return true;
		}
		/// <summary>
		/// ボスステージをクリアしたかどうか
		/// </summary>
		private bool CheckBossStageClear(int levelNum)
		{
			bool[] levelStageArray = Level[levelNum];
			// The last flag of the level is what the next level's opening stages depend on.
			return levelStageArray[levelStageArray.Length - 1];
		}
		/// <summary>初期化処理</summary>
		private StageClearData()
		{
			Level = new bool[][]
			{
				new bool[level1StageCount],
				new bool[level2StageCount],
				new bool[level3StageCount],
				new bool[level4StageCount],
				new bool[level5StageCount],
				new bool[level6StageCount],
				new bool[level7StageCount],
				new bool[level8StageCount]
			};
			// New bool arrays already hold false; Reset is the same clearing used later to wipe
			// progress.
			Reset();
		}
		/// <summary>
		/// データをリセットする
		/// </summary>
		internal void Reset()
		{
			for (int i = 0; i < Level.Length; i++)
			{
				for (int j = 0; j < Level[i].Length; j++)
				{
					Level[i][j] = false;
				}
			}
		}
		internal void Load(StreamReader sr)
		{
			// Expects 42 lines in level-then-stage order. bool.Parse accepts True or False in any
			// letter case and throws on other text or a missing line, leaving earlier flags
			// already overwritten.
			for (int i = 0; i < Level.Length; i++)
			{
				for (int j = 0; j < Level[i].Length; j++)
				{
					Level[i][j] = bool.Parse(sr.ReadLine());
				}
			}
		}
		internal void Save(StreamWriter sw)
		{
			for (int i = 0; i < Level.Length; i++)
			{
				for (int j = 0; j < Level[i].Length; j++)
				{
					// bool values are written as True or False, the form Load reads back.
					sw.WriteLine(Level[i][j]);
				}
			}
		}
	}
}
