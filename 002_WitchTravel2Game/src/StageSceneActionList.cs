/*
 * Runs one frame of stage gameplay against a shared StageScene. StageSceneActionList owns one
 * instance each of five nested action classes built on ActionBase, and Start calls their Loop
 * methods in a fixed order unless the pause toggle is on. Every action reads and edits the scene's
 * MapObjectLayer lists (player, enemies, walls, traps, items, shots, bombs) in place, so a removal
 * or position change made by one action is seen by the actions that run after it. Characters
 * express movement as MoveX and MoveY for the frame: behaviour code, gravity, wall push-out and
 * map-edge clamping adjust those values, and SetMove applies and clears them. ActionBase supplies
 * the shared geometry, splitting each wall into 10-pixel edge strips and corner squares to decide
 * which way a character or bomb is pushed out, and two flags on the list, isPlayerAttack and
 * useSwitchBomb, carry state between the character and bomb actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
	/// <summary>
	/// ステージ画面のアクションリストです。
	/// </summary>
	sealed class StageSceneActionList
	{
		/// <summary>
		/// The stage being played. Every nested action reaches the map lists, the area size, key
		/// input and stage-end signalling through Top.scene.
		/// </summary>
		private readonly StageScene scene;

		/// <summary>
		/// Toggled by the pause key in Start. While true no action Loop runs, so the positions,
		/// timers and animation counters of all objects stay frozen.
		/// </summary>
		private bool isPause;
		/// <summary>
		/// True while an unexploded switch bomb exists, because BombAction.Loop sets it on each
		/// frame it processes one. While it is set, the bomb key detonates the switch bombs instead
		/// of placing a new bomb, and PlayerAddBomb clears it then. BombMapEndOut also clears it
		/// when a switch bomb leaves the map.
		/// </summary>
		private bool useSwitchBomb;
		/// <summary>
		/// Cleared at the start of each unpaused frame and set by PlayerAddAttack when an attack
		/// key press is taken. CharaAction handles the player before the enemies, so
		/// BossSwordWomanAction sees the flag in the same frame the player attacked.
		/// </summary>
		private bool isPlayerAttack;

		/// <summary>
		/// The five actions share this list as Top. Besides being run from Start, charaAction is
		/// reached from the trap, shot and bomb actions to apply damage, and bombAction is reached
		/// from ActionBase.BombMapEndOut to delete bombs.
		/// </summary>
		private ItemAction itemAction;
		private CharaAction charaAction;
		private TrapAction trapAction;
		private ShotAction shotAction;
		private BombAction bombAction;

		/// <summary>
		/// ステージアクションのインスタンスを初期化します。
		/// </summary>
		/// <param name="scene">ステージ画面のインスタンス。</param>
		internal StageSceneActionList(StageScene scene)
		{
			// Entering the stage resets the player's damage timer, so PlayerSetDamage can apply a
			// hit at once. It also drops any weapon sprite and its visibility, so no swing is left
			// active.
			this.scene = scene;
			this.scene.MapObjectLayer.Player.DamageTime = 0;
			this.scene.MapObjectLayer.Player.Weapon = null;
			this.scene.MapObjectLayer.Player.IsWeaponVisible = false;

			//アクションクラスの初期化。
			this.itemAction = new ItemAction(this);
			this.charaAction = new CharaAction(this);
			this.trapAction = new TrapAction(this);
			this.shotAction = new ShotAction(this);
			this.bombAction = new BombAction(this);
		}

		/// <summary>
		/// ステージ画面のアクションを実行します。
		/// </summary>
		internal void Start()
		{
			//ポーズ画面の確認
			if (!scene.MapObjectLayer.Player.IsDead && scene.CheckKeyPress(Scene.UseKey.PauseKey) == Scene.KeyPressState.OkayPress)
			{
				// The pause key only toggles on an OkayPress result, and not while the player is
				// dead, so the death handling in CharaAction.PlayerDeaded keeps running once the
				// player has died.
				isPause = !isPause;
			}

			//ポーズ中はスキップ
			if (!isPause)
			{
				// Reset before the actions run, so the flag only reports an attack key press taken
				// during this frame.
				isPlayerAttack = false;
				
				//アクションの実行。
				charaAction.Loop();
				// Shots, bombs, traps and items run after the characters have moved. Shots, bombs
				// and traps therefore test against the new positions, traps carry riders on lifts
				// and belts after gravity has already pulled them down, and items are checked
				// against the final player rectangle.
				shotAction.Loop();
				bombAction.Loop();
				trapAction.Loop();
				itemAction.Loop();
			}
		}

		/// <summary>
		/// ステージアクションの基底クラス。
		/// </summary>
		private abstract class ActionBase
		{
			private const int bloodCountMax = 10;

			/// <summary>
			/// ステージアクションの参照。
			/// </summary>
			internal readonly StageSceneActionList Top;

			/// <summary>
			/// ループアクションを行います。
			/// ステージアクションが実行するのはこのメソッドのみ。
			/// </summary>
			internal abstract void Loop();

			/// <summary>
			/// ステージアクションクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="top">アクションリストの参照。</param>
			protected ActionBase(StageSceneActionList top)
			{
				// Set once. The action classes keep no other state, so everything they read or
				// change lives on this list and its scene.
				Top = top;
			}

			/// <summary>
			/// 血液の表示を追加します。
			/// 表示できる最大数を超えたら一番最初から削除されます。
			/// </summary>
			/// <param name="chara">キャラクター一般。</param>
			internal void AddBlood(MapObjectState.Chara chara)
			{
				// Blood sprites go into the shared Blood layer list and are placed at the
				// character's X and Y.
				List<Sprite> addTarget = Top.scene.MapObjectLayer.Blood;
				var blood = new Sprite(BitmapResource.List.Blood);

				blood.Location = new Point(chara.X, chara.Y);
				// At most bloodCountMax (10) blood sprites are kept. The oldest is dropped first.
				if (addTarget.Count > bloodCountMax - 1)
				{
					// With ten sprites already held, Count 10 is greater than 9, so index 0 is
					// removed first; since new sprites are appended, that is the oldest. The add
					// then brings the count back to ten.
					addTarget.RemoveAt(0);
				}
				addTarget.Add(blood);
			}

			/// <summary>
			/// ショットがマップ外に出ていないかのチェック。
			/// </summary>
			/// <param name="shot">ショット。</param>
			/// <returns>マップ外判定＝true、外ではない＝false。</returns>
			internal bool CheckShotMapEnd(AttackObjectState.Shot shot)
			{
				// Only horizontal bounds are tested. A shot leaving through the top or bottom is
				// left to the age limit in ShotAction.CheckShotDelete.
				var area = Top.scene.AreaLayer;
				var rect = shot.Rect;
				// The limits sit one shot width beyond each edge, so the shot is fully off screen
				// before it counts as out. Example: an area width of 640 and a shot width of 16
				// give limits of -16 and 656.
				double nLeftLimit = -1 * rect.Width; //左端の移動制限。
				double nRightLimit = area.Width + rect.Width; //右端の移動制限。

				if (shot.X <= nLeftLimit || shot.X >= nRightLimit)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// ショットが壁に当たっていないかどうかの判定チェックです。
			/// </summary>
			/// <param name="shot">ショットオブジェクト。</param>
			/// <returns>壁判定ならtrue、壁判定内でなければfalse。</returns>
			internal bool CheckShotAndWallHit(AttackObjectState.Shot shot)
			{
				// Tests the shot's rectangle, shrunk by 2 pixels per side, against every floor or
				// block rectangle and every trap currently flagged IsWall, and returns on the
				// first hit.
				var wallAry = Top.scene.MapObjectLayer.Wall;
				var trapsAry = Top.scene.MapObjectLayer.Trap;
				var hitRect = GetHitTestRect(shot.Rect);
				int i;

				for (i = 0; i < wallAry.Count; i++)
				{
					Rect wall = wallAry[i];
					if (wall.IntersectsWith(hitRect))
					{
						return true;
					}
				}

				for (i = 0; i < trapsAry.Count; i++)
				{
					var trap = trapsAry[i];
					// BreakingWall traps are left out here. BreakingWallAction tests player shots
					// against them itself and removes the wall and, by its own rule, the shot.
					if (trap.IsWall && trap.TrapID != TrapData.List.BreakingWall && trap.Rect.IntersectsWith(hitRect))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// 爆弾がマップの領域以外になったときに削除するメソッド。
			/// </summary>
			/// <param name="bomb">爆弾オブジェクト。</param>
			/// <returns>マップ領域外に出たらtrue、出ていなかったらfalse。</returns>
			internal bool BombMapEndOut(AttackObjectState.Bomb bomb)
			{
				// Unlike CheckShotMapEnd, this tests all four sides, comparing the bomb's
				// rectangle edges with limits one bomb size outside the area.
				var top = Top;
				var area = top.scene.AreaLayer;
				//移動領域を自分の矩形分足したもの。
				double nLeftLimit = -1 * bomb.Rect.Width;
				double nRightLimit = area.Width + bomb.Rect.Width;
				// Example: an area of 640x480 and a 16x16 bomb give limits of -16, 656, -16 and
				// 496, so a bomb whose Rect.Bottom reaches 496 is deleted.
				double nTopLimit = -1 * bomb.Rect.Height;
				double nBottomLimit = area.Height + bomb.Rect.Height;

				//右と左それぞれマップ端に当たってたら。
				if (bomb.Rect.Left <= nLeftLimit ||
					bomb.Rect.Right >= nRightLimit ||
					bomb.Rect.Top <= nTopLimit ||
					bomb.Rect.Bottom >= nBottomLimit)
				{
					// Clearing useSwitchBomb here means the next bomb key press places a new bomb
					// instead of trying to detonate one that is gone.
					if (bomb.DataID == EquipData.List.SwitchBomb)
					{
						top.useSwitchBomb = false;
					}
					//この爆弾を削除する。
					top.bombAction.BombDelete(bomb);
					return true;
				}
				return false;
			}

			/// <summary>
			/// 爆弾が壁との判定をチェックします。
			/// もし、壁の中に埋まってしまっていた場合は、爆弾を壁の隣に置きます。
			/// </summary>
			/// <param name="bomb">爆弾オブジェクト。</param>
			/// <returns>壁判定ありでかつ煙判定でなければ爆弾を回収したらtrue、壁判定ではなかったらfalse。</returns>
			internal bool BombWallOut(AttackObjectState.Bomb bomb, bool hitTimeExplosionCheck)
			{
				// Each touching wall is resolved with BombBlockOut, which moves the bomb out. With
				// hitTimeExplosionCheck false the loops never return early and the result is
				// false, so normal and switch bombs simply come to rest. With true, the first
				// touching wall or wall trap returns true after the push-out, which Nitro and
				// ArsenalBazooka use to explode.
				var wallAry = Top.scene.MapObjectLayer.Wall;
				var trapsAry = Top.scene.MapObjectLayer.Trap;
				int i;

				//床とブロック
				for (i = 0; i < wallAry.Count; i++)
				{
					Rect wall = wallAry[i];
					// BombBlockOut is evaluated before the flag, so the bomb is repositioned even
					// when hitTimeExplosionCheck is false.
					if (BombBlockOut(bomb, wall) && hitTimeExplosionCheck)
					{
						return true;
					}
				}

				//ブロックの仕掛け。
				for (i = 0; i < trapsAry.Count; i++)
				{
					var trap = trapsAry[i];
					if (trap.IsWall && BombBlockOut(bomb, trap.Rect) && hitTimeExplosionCheck)
					{
						return true;
					}
				}

				return false;
			}

			//爆弾と壁の判定チェック。
			private bool BombBlockOut(AttackObjectState.Bomb bomb, Rect wall)
			{
				// Works on the bomb rectangle shrunk by 2 pixels per side.
				// System.Windows.Rect.IntersectsWith counts touching edges, so without the shrink
				// a bomb lying flush against a wall would count as inside it.
				var hitRect = GetHitTestRect(bomb.Rect);
				if (wall.IntersectsWith(hitRect))
				{
					// Each flag names the wall side the bomb is pushed out through. Edge strips
					// decide first; corner squares then add a flag chosen by which gap to the
					// corner is smaller.
					bool isCompTop, isCompBottom, isCompLeft, isCompRight;
					isCompTop = isCompBottom = isCompLeft = isCompRight = false;

					BombBlockOutUpSideDown(bomb, hitRect, wall, ref isCompTop, ref isCompBottom, ref isCompLeft, ref isCompRight);

					// Corner tests only ever set flags to true, so the tests here and the ones in
					// the slanting helpers combine as an OR.
					if (GetTopLeftRect(wall).IntersectsWith(hitRect))
					{
						CheckWallAndCharaNearPoint(wall.TopLeft, bomb.Rect.BottomRight, ref isCompTop, ref isCompLeft);
					}
					if (GetTopRightRect(wall).IntersectsWith(hitRect))
					{
						CheckWallAndCharaNearPoint(wall.TopRight, bomb.Rect.BottomLeft, ref isCompTop, ref isCompRight);
					}

					// The top-corner helper tests against the bomb's unshrunk rectangle, while the
					// bottom-corner helper uses the shrunk one.
					BombBlockOutSlantingTop(bomb, hitRect, wall, ref isCompTop, ref isCompLeft, ref isCompRight);
					BombBlockOutSlantingBottom(bomb, hitRect, wall, ref isCompBottom, ref isCompLeft, ref isCompRight);

					// Flags are applied in the order up, down, left, right. When both up and down
					// are set, down's position wins, and likewise right wins over left.
					BombCompensationWall(bomb, wall, isCompTop, isCompBottom, isCompLeft, isCompRight);

					return true;
				}
				return false;
			}

			//爆弾の上下左右の判定。
			private void BombBlockOutUpSideDown(AttackObjectState.Bomb bomb, Rect nextRect, Rect wall, ref bool up, ref bool down, ref bool left, ref bool right)
			{
				// The top strip is tested before the bottom one and the left before the right, so
				// the edge strips set at most one vertical and one horizontal flag.
				Rect r = GetTopRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					up = true;
				}
				else
				{
					r = GetBottomRect(wall);
					if (r.IntersectsWith(nextRect))
					{
						down = true;
					}
				}

				r = GetLeftRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					left = true;
				}
				else
				{
					r = GetRightRect(wall);
					if (r.IntersectsWith(nextRect))
					{
						right = true;
					}
				}
			}

			//爆弾の斜めブロックの上側。
			private void BombBlockOutSlantingTop(AttackObjectState.Bomb bomb, Rect nextRect, Rect wall, ref bool up, ref bool left, ref bool right)
			{
				// Pairs each wall corner with the opposite bomb corner: the wall's top-left with
				// the bomb's bottom-right, and its top-right with the bomb's bottom-left.
				Rect r = GetTopLeftRect(wall);
				if (r.IntersectsWith(bomb.Rect))
				{
					CheckWallAndCharaNearPoint(wall.TopLeft, bomb.Rect.BottomRight, ref up, ref left);
				}
				r = GetTopRightRect(wall);
				if (r.IntersectsWith(bomb.Rect))
				{
					CheckWallAndCharaNearPoint(wall.TopRight, bomb.Rect.BottomLeft, ref up, ref right);
				}
			}

			//爆弾の斜めブロックの下側。
			private void BombBlockOutSlantingBottom(AttackObjectState.Bomb bomb, Rect nextRect, Rect wall, ref bool down, ref bool left, ref bool right)
			{
				// Pairs the wall's bottom-left with the bomb's top-right and its bottom-right with
				// the bomb's top-left, testing against the shrunk rectangle.
				Rect r = GetBottomLeftRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					CheckWallAndCharaNearPoint(wall.BottomLeft, bomb.Rect.TopRight, ref down, ref left);
				}
				r = GetBottomRightRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					CheckWallAndCharaNearPoint(wall.BottomRight, bomb.Rect.TopLeft, ref down, ref right);
				}
			}

			//爆弾の壁の衝突判定の補正。
			private void BombCompensationWall(AttackObjectState.Bomb bomb, Rect wall, bool up, bool down, bool left, bool right)
			{
				if (up)
				{
					//キャラが救済して、上に上がった場合、落ちる距離も平でないと
					//ブロックの上を歩いていてもすり抜けてしまう。
					bomb.IsDropOnly = true;
					// Example: a wall Top of 200 and a bomb height of 16 put the bomb at Y 184,
					// resting on the wall. IsDropOnly then stops BombDrop's horizontal drift, so
					// from here the bomb only moves vertically.
					bomb.Y = wall.Top - bomb.Rect.Height;
				}
				//以下２つのうち、上に上がった時と同じ理屈。
				if (down)
				{
					bomb.IsDropOnly = true;
					// A bomb hitting a wall from below has its top placed at the wall's bottom
					// edge.
					bomb.Y = wall.Bottom;
				}
				if (left)
				{
					// Side pushes set X flush against the wall without touching IsDropOnly, so the
					// bomb keeps its horizontal drift and stays pressed against that side while it
					// falls.
					bomb.X = wall.Left - bomb.Rect.Width;
				}
				if (right)
				{
					bomb.X = wall.Right;
				}
			}

			/// <summary>
			/// キャラクターがマップ外に行かない用にするメソッドです。
			/// </summary>
			/// <param name="chara">キャラクター。</param>
			internal void CharaMapEndOut(MapObjectState.Chara chara)
			{
				// Only horizontal limits apply; falling out of the bottom is handled by
				// CheckCharaInDeadLine. MoveX is changed instead of X, so this must run before
				// SetMove. Example, with X equal to Rect.Left: Left 2 and MoveX -3 predict -1, so
				// MoveX becomes -2 and the character stops at 0. On the right, Rect.Right 630 in a
				// 640-wide area with MoveX 12 gives MoveX 10.
				int nLeftLimit = 0; //左端の移動制限。
				double nRightLimit = Top.scene.AreaLayer.Width; //右端の移動制限。

				if (chara.X + chara.MoveX <= nLeftLimit)
				{
					chara.MoveX = nLeftLimit - chara.Rect.Left;
				}
				else if (chara.X + chara.MoveX + chara.Rect.Width >= nRightLimit)
				{
					chara.MoveX = nRightLimit - chara.Rect.Right;
				}
			}

			/// <summary>
			/// Playerと壁の判定を検出し、壁の側に移動するメソッド。
			/// </summary>
			/// <param name="chara">キャラクター</param>
			internal bool CharaWallOut(MapObjectState.Chara chara)
			{
				// Resolves the character against every wall and every trap flagged IsWall without
				// stopping at the first hit, and reports whether any was touched. Callers use the
				// result as a contact signal, for example for the slime's landing frame and for
				// the blue dragon's and drop hammer boss's reversals.
				var walls = Top.scene.MapObjectLayer.Wall;
				var traps = Top.scene.MapObjectLayer.Trap;
				bool isWallHit = false;

				for (int i = 0; i < walls.Count; i++)
				{
					var wall = walls[i];
					if (CharaBlockOut(chara, wall))
					{
						isWallHit = true;
					}
				}

				for (int i = 0; i < traps.Count; i++)
				{
					var trap = traps[i];
					if(trap.IsWall)
					{
						if (CharaBlockOut(chara, trap.Rect))
						{
							isWallHit = true;
						}
					}
				}

				return isWallHit;
			}

			//キャラと壁の判定チェック。
			private bool CharaBlockOut(MapObjectState.Chara chara, Rect wall)
			{
				// Tests the rectangle the character will occupy after this frame's MoveX and
				// MoveY. It is narrowed by 1 pixel on each side but not vertically, because
				// IntersectsWith counts touching edges. As a result, a character flush beside a
				// wall is not inside it, while one resting flush on a floor still touches it and
				// is held up each frame.
				var nextRect = GetMoveRect(chara);
				if (wall.IntersectsWith(nextRect))
				{
					bool isCompTop, isCompBottom, isCompLeft, isCompRight;
					isCompTop = isCompBottom = isCompLeft = isCompRight = false;

					CharaBlockOutUpSideDown(chara, nextRect, wall, ref isCompTop, ref isCompBottom, ref isCompLeft, ref isCompRight);

					// The top-corner test uses the character's current rectangle; the
					// bottom-corner test uses the predicted one.
					CharaBlockOutSlantingTop(chara, nextRect, wall, ref isCompTop, ref isCompLeft, ref isCompRight);
					CharaBlockOutSlantingBottom(chara, nextRect, wall, ref isCompBottom, ref isCompLeft, ref isCompRight);

					CharaCompensationWall(chara, wall, isCompTop, isCompBottom, isCompLeft, isCompRight);

					return true;
				}
				return false;
			}

			//キャラの上下左右の判定。
			private void CharaBlockOutUpSideDown(MapObjectState.Chara chara, Rect nextRect, Rect wall, ref bool up, ref bool down, ref bool left, ref bool right)
			{
				// Same priority as for bombs: the top strip wins over the bottom strip, and the
				// left strip over the right.
				Rect r = GetTopRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					up = true;
				}
				else
				{
					r = GetBottomRect(wall);
					if (r.IntersectsWith(nextRect))
					{
						down = true;
					}
				}

				r = GetLeftRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					left = true;
				}
				else
				{
					r = GetRightRect(wall);
					if (r.IntersectsWith(nextRect))
					{
						right = true;
					}
				}
			}

			//キャラの斜めブロックの上側。
			private void CharaBlockOutSlantingTop(MapObjectState.Chara chara, Rect nextRect, Rect wall, ref bool up, ref bool left, ref bool right)
			{
				Rect r = GetTopLeftRect(wall);
				if (r.IntersectsWith(chara.Rect))
				{
					CheckWallAndCharaNearPoint(wall.TopLeft, chara.Rect.BottomRight, ref up, ref left);
				}
				r = GetTopRightRect(wall);
				if (r.IntersectsWith(chara.Rect))
				{
					CheckWallAndCharaNearPoint(wall.TopRight, chara.Rect.BottomLeft, ref up, ref right);
				}
			}

			//キャラの斜めブロックの下側。
			private void CharaBlockOutSlantingBottom(MapObjectState.Chara chara, Rect nextRect, Rect wall, ref bool down, ref bool left, ref bool right)
			{
				Rect r = GetBottomLeftRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					CheckWallAndCharaNearPoint(wall.BottomLeft, chara.Rect.TopRight, ref down, ref left);
				}
				r = GetBottomRightRect(wall);
				if (r.IntersectsWith(nextRect))
				{
					CheckWallAndCharaNearPoint(wall.BottomRight, chara.Rect.TopLeft, ref down, ref right);
				}
			}

			//キャラの壁の衝突判定の補正。
			private void CharaCompensationWall(MapObjectState.Chara chara, Rect wall, bool up, bool down, bool left, bool right)
			{
				// Corrections go to MoveX and MoveY, not X and Y, so SetMove later lands the
				// character exactly flush. Landing clears IsJump, which is what lets Jump start a
				// new jump. Example: Rect.Bottom 195, a wall Top of 200 and a falling MoveY of 8
				// give MoveY 5. A character already flush gets MoveY 0, which Walk reads as
				// standing.
				if (up)
				{
					chara.IsJump = false;
					chara.JumpPower = 0;
					chara.MoveY = wall.Top - chara.Rect.Bottom;
				}
				if (down)
				{
					// Hitting a ceiling zeroes JumpPower, so the next Gravity call gives a
					// downward speed of 1 instead of continuing the rise.
					chara.JumpPower = 0;
					chara.MoveY = wall.Bottom - chara.Rect.Top;
				}
				if (left)
				{
					// A side contact sets MoveX so that the character's right edge, or left edge
					// for the right side, ends exactly on the wall's side.
					chara.MoveX = wall.Left - chara.Rect.Right;
				}
				if (right)
				{
					chara.MoveX = wall.Right - chara.Rect.Left;
				}
			}

			//壁の角に当たったっときに補正に使うメソッド、結構計算式珍しいかも。
			//上下か左右どちらかに移動は必ずするようになる。
			//どっちらかが同じだったら、左右の移動に切り替わる。
			private void CheckWallAndCharaNearPoint(Point wallPoint, Point charaPoint, ref bool upDown, ref bool leftRight)
			{
				// dakenn holds the absolute horizontal and vertical gaps between the wall corner
				// and the character's opposite corner. A smaller horizontal gap sets leftRight, so
				// the push goes sideways; a smaller vertical gap sets upDown. Example: wall
				// top-left (100,200) and character bottom-right (103,208) give gaps 3 and 8, so
				// leftRight is set; (108,203) gives 8 and 3, so upDown is set.
				Vector dakenn = Point.Subtract(wallPoint, charaPoint);
				if (dakenn.X < 0.0)
				{
					dakenn.X *= -1.0;
				}
				if (dakenn.Y < 0.0)
				{
					dakenn.Y *= -1.0;
				}
				if (dakenn.X < dakenn.Y)
				{
					leftRight = true;
				}
				if (dakenn.Y < dakenn.X)
				{
					upDown = true;
				}
				// Equal non-zero gaps choose the vertical push. Gaps of zero on both axes set
				// neither flag.
				if (dakenn.X == dakenn.Y)
				{
					if (dakenn.Y != 0)
					{
						upDown = true;
					}
				}
			}

			/// <summary>
			/// キャラクターが落ちて行った時に死んじゃうメソッド。
			/// </summary>
			/// <param name="chara">キャラクター。</param>
			/// <returns>死んでいたらtrue、死んでいなかったらfalse。</returns>
			internal bool CheckCharaInDeadLine(MapObjectState.Chara chara)
			{
				// Only a fall below the area is tested, with Y strictly greater than the area
				// height. Vitality is set to 0 but nothing is removed here: EnemyLoop removes an
				// enemy when this returns true, and PlayerAction ignores the result.
				if (chara.Y > Top.scene.AreaLayer.Height)
				{
					chara.Vitality = 0;
					return true;
				}
				return false;
			}

			/// <summary>
			/// 矩形判定を数ドットだけ小さくやってくる処理。
			/// </summary>
			/// <param name="rect"></param>
			/// <returns>小さくした矩形。</returns>
			internal Rect GetHitTestRect(Rect rect)
			{
				//使用中の矩形を小さくしているから、値を返している。
				rect.X += 2.0;
				rect.Y += 2.0;
				// Rect is a struct passed by value, so only this copy shrinks and the caller's
				// rectangle is untouched. Example: (10,10,32,32) becomes (12,12,28,28). Setting a
				// negative Width or Height throws ArgumentException, so rectangles narrower or
				// shorter than 4 pixels cannot be passed.
				rect.Width -= 4.0;
				rect.Height -= 4.0;
				return rect;
			}

			//ブロックの左上の取得。
			private Rect GetTopLeftRect(Rect rect)
			{
				// The four 10x10 corner squares and the four edge strips from GetTopRect and its
				// siblings together tile a 10-pixel band around the wall's border.
				return new Rect(rect.Left, rect.Top, 10.0, 10.0);
			}
			//ブロックの右上の取得。
			private Rect GetTopRightRect(Rect rect)
			{
				return new Rect(rect.Right - 10.0, rect.Top, 10.0, 10.0);
			}
			//ブロックの左下の取得。
			private Rect GetBottomLeftRect(Rect rect)
			{
				return new Rect(rect.Left, rect.Bottom - 10.0, 10.0, 10.0);
			}
			//ブロックの右下の取得。
			private Rect GetBottomRightRect(Rect rect)
			{
				return new Rect(rect.Right - 10.0, rect.Bottom - 10.0, 10.0, 10.0);
			}
			//ブロックの上の取得。
			internal Rect GetTopRect(Rect rect)
			{
				// The strip excludes the 10-pixel corners. Example: a wall at (0,0) sized 100x40
				// gives a top strip of (10,0,80,10). A wall narrower than 20 makes the width
				// negative, and the Rect constructor throws ArgumentException.
				return new Rect(rect.Left + 10.0, rect.Top, rect.Width - 20.0, 10.0);
			}
			//ブロックの下の取得。
			internal Rect GetBottomRect(Rect rect)
			{
				return new Rect(rect.Left + 10.0, rect.Bottom - 10.0, rect.Width - 20.0, 10.0);
			}
			//ブロックの左の取得。
			internal Rect GetLeftRect(Rect rect)
			{
				// Example: the same 100x40 wall gives a left strip of (0,10,10,20). A wall shorter
				// than 20 makes the height negative, and the Rect constructor throws.
				return new Rect(rect.Left, rect.Top + 10.0, 10.0, rect.Height - 20.0);
			}
			//ブロックの右の取得。
			internal Rect GetRightRect(Rect rect)
			{
				return new Rect(rect.Right - 10.0, rect.Top + 10.0, 10.0, rect.Height - 20.0);
			}
			//キャラが次に行く矩形の取得。
			private Rect GetMoveRect(MapObjectState.Chara chara)
			{
				// Example: Rect (50,100,20,30) with MoveX 3 and MoveY 5 gives (54,105,18,30),
				// shifted by the pending move and trimmed one pixel on each side.
				Rect r = chara.Rect;
				r.X += chara.MoveX;
				r.Y += chara.MoveY;
				r.X += 1.0;
				r.Width -= 2.0;
				return r;
			}
		}

		/// <summary>
		/// アイテムのアクションを実行するクラス。
		/// </summary>
		private sealed class ItemAction : ActionBase
		{
			/// <summary>
			/// アイテムのアクションを実行するクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="top">アクションリストの参照。</param>
			internal ItemAction(StageSceneActionList top)
				: base(top) { }

			/// <summary>
			/// アイテムのアクションを実行します。
			/// </summary>
			internal override void Loop()
			{
				//アイテムの全てのアクション。
				var items = Top.scene.MapObjectLayer.Item;
				var player = Top.scene.MapObjectLayer.Player;

				// Pickup uses the full player and item rectangles without the 2-pixel shrink used
				// for damage, so edge contact is enough.
				for (int i = 0; i < items.Count; i++)
				{
					var item = items[i];

					Rect r = item.Rect;

					//プレイヤーがアイテムに当たったら。
					if (r.IntersectsWith(player.Rect))
					{
						// An ItemID outside these five cases throws NotImplementedException, so
						// item data may only hold these IDs.
						switch (item.ItemID)
						{
							case ItemData.List.LifeHeel: //ライフ回復アイテム。
								GetLifeHeelItem(player);
								break;

							case ItemData.List.OneUp: //１UP。
								GetOneUpItem(player);
								break;

							case ItemData.List.RestartPoint: //復帰地点の取得。
								GetRestartPointItem(player, item);
								break;

							case ItemData.List.GetShot: //ショットの拡張。
								GetPlusShotItem(player);
								break;

							case ItemData.List.GetBomb: //ボムの拡張。
								GetPlusBombItem(player);
								break;

							default:
								throw new NotImplementedException(string.Concat(
									"アイテム番号 ", item.ItemID, " は無効です"));
						}

						//アイテムを消す。
						items.Remove(item);
					}
				}
			}

			//ライフアイテム。
			private void GetLifeHeelItem(MapObjectState.Player player)
			{
				// No upper limit is applied here.
				player.Vitality ++;
			}

			//１UPアイテム。
			private void GetOneUpItem(MapObjectState.Player player)
			{
				player.LifeCount ++;
			}

			//復帰地点のアイテム。
			private void GetRestartPointItem(MapObjectState.Player player, MapObjectState.Item item)
			{
				// Stores the current area number and the item's own point as the restart position.
				// The item is removed afterwards, so each restart point is taken once.
				player.StartAreaNumber = player.NowAreaNumber;
				player.StartPoint = item.Point;
			}

			//ショット数拡張。
			private void GetPlusShotItem(MapObjectState.Player player)
			{
				// Three more shots; PlayerAddShot spends one per successful press.
				player.ShotLimit += 3;
			}

			//ボム数拡張。
			private void GetPlusBombItem(MapObjectState.Player player)
			{
				// Two more bombs; MakePlayerBomb spends one per placement.
				player.BombLimit += 2;
			}
		}
		
		/// <summary>
		/// キャラクター一般のアクションを実行するクラス。
		/// </summary>
		private sealed class CharaAction : ActionBase
		{
			/// <summary>
			/// PlayerSetDamage sets DamageTime to twice this value, 60, and PlayerAction decrements
			/// it once per frame. While DamageTime is above 30 the player is in knockback and
			/// ignores input; from 30 down the player moves normally. A new hit only lands once
			/// DamageTime is back at 0.
			/// </summary>
			private const int playerDamageTime = 30;

			/// <summary>
			/// キャラクターのアクションクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="top">アクションリストの参照。</param>
			internal CharaAction(StageSceneActionList top)
				: base(top) { }

			/// <summary>
			/// キャラクターのループアクション。
			/// </summary>
			internal override void Loop()
			{
				// The player runs before the enemies, so enemy behaviour sees this frame's player
				// position and isPlayerAttack.
				PlayerLoop();
				EnemyLoop();
			}

			/// <summary>
			/// プレイヤーのループアクション。
			/// </summary>
			private void PlayerLoop()
			{
				var player = Top.scene.MapObjectLayer.Player;

				//プレイヤーが生きていたら。
				if (!player.IsDead)
				{
					PlayerAction();
				}

				//プレイヤーが死んだら。
				else
				{
					PlayerDeaded();
				}
			}

			//プレイヤーが死んだ時の動作。
			private void PlayerDeaded()
			{
				var scene = Top.scene;
				var player = scene.MapObjectLayer.Player;
				player.ShowNumber = 5;
				// One life is spent, and the remaining count decides the outcome. Example:
				// LifeCount 2 becomes 1 and the stage ends as a Miss; LifeCount 1 becomes 0 and it
				// ends as GameOver. Frame 5 is the same image used during knockback.
				player.LifeCount--;

				if (player.LifeCount > 0)
				{
					scene.OnStageEndFlag(StageScene.StagePlayState.Miss);
				}
				else
				{
					scene.OnStageEndFlag(StageScene.StagePlayState.GameOver);
				}
			}

			/// <summary>
			/// プレイヤーのアクションを実行します。
			/// </summary>
			private void PlayerAction()
			{
				var player = Top.scene.MapObjectLayer.Player;

				// The decrement happens before the test, so the 60 set by a hit is seen as 59 on
				// the next frame, and the knockback branch runs while the value stays above 30.
				player.DamageTime--;
				if (player.DamageTime <= playerDamageTime)
				{
					// In this branch, input sets MoveX and JumpPower, Gravity turns JumpPower into
					// MoveY, and CharaWallOut and CharaMapEndOut trim both moves. Only after that
					// is the weapon placed, an attack started and the fall-out line checked.
					PlayerNonDamageState(player);
					PlayerWalk();
					PlayerUpKeyAction();
					Gravity(player);
					CharaWallOut(player);
					CharaMapEndOut(player);
					PlayerWeaponSetting();
					if (!CheckPlayerAddAttack())
					{
						// Walk only animates while CheckPlayerAddAttack reports no recovery.
						// Frames 0 and 1 alternate every 4 calls (delay 3) while the player walks
						// on the ground, and frame 2 is shown while airborne.
						Walk(player, 0, 1, 3, 2);
					}
					PlayerWeaponAction();
					CheckCharaInDeadLine(player);
				}
				else
				{
					PlayerDamageTime(player);
				}

				//プレイヤーの移動実行。
				SetMove(player);
			}

			/// <summary>
			/// プレイヤーの歩行アクション。
			/// </summary>
			private void PlayerWalk()
			{
				var scene = Top.scene;
				var player = scene.MapObjectLayer.Player;

				// Left is checked first, so holding both keys walks left. Any state other than
				// NoPress counts, so a held key keeps walking at 3 pixels per frame. Only MoveX is
				// set, and SetMove applies it later.
				if (scene.CheckKeyPress(Scene.UseKey.LeftKey) != Scene.KeyPressState.NoPress)
				{
					player.Direction = Sprite.SpriteDirection.Left;
					WalkSetMove(player, 3.0);
				}
				else if (scene.CheckKeyPress(Scene.UseKey.RightKey) != Scene.KeyPressState.NoPress)
				{
					player.Direction = Sprite.SpriteDirection.Right;
					WalkSetMove(player, 3.0);
				}
			}

			/// <summary>
			/// プレイヤーのUpキーのアクション。
			/// </summary>
			private void PlayerUpKeyAction()
			{
				var scene = Top.scene;
				var player = scene.MapObjectLayer.Player;

				// Up needs an OkayPress. Goal doors come before area doors, and both come before
				// jumping, so pressing up at a door never also jumps. Jump only starts when IsJump
				// is false, meaning a previous wall push-out, lift, belt or Golem landed the
				// player.
				if (scene.CheckKeyPress(Scene.UseKey.UpKey) == Scene.KeyPressState.OkayPress)
				{
					//扉に触れていたら次の面へ。
					if (PlayerInGoal(player)) return;
					//次のエリアの矩形と当たっていたらエリアを移動する。
					if (PlayerInNextArea(player)) return;

					//ジャンプさせる。
					Jump(player, 30);
				}
			}

			//プレイヤーがゴールに入った時の処理。
			private bool PlayerInGoal(MapObjectState.Player player)
			{
				// The first Goal rectangle touching the player ends the stage as StageClear.
				// Returning true stops the up key from also trying area doors or a jump.
				var scene = Top.scene;
				var goals = scene.MapObjectLayer.Goal;

				//マップ上のドアと当たっていたら次の面へ。
				for (int i = 0; i < goals.Count; i++)
				{
					var goal = goals[i];
					var doorRect = goal.Rect;
					//プレイヤーの矩形がドアの矩形とあたっていたら。
					if (doorRect.IntersectsWith(player.Rect))
					{
						scene.OnStageEndFlag(StageScene.StagePlayState.StageClear);
						return true;
					}
				}
				return false;
			}

			//プレイヤーが次のエリアの扉に入った時の処理。
			private bool PlayerInNextArea(MapObjectState.Player player)
			{
				// door.NextAreaNumber indexes StageData's area list and door.NextStartPoint
				// indexes that area's PlayerStartPoint list, so both must be valid indices. The
				// player's area number and point are updated before a new StageScene replaces the
				// displayed one, and true is returned so no jump follows.
				var scene = Top.scene;
				var doors = scene.MapObjectLayer.Door;
				var areaDataAry = StageData.Instance.AreaDataList;

				//マップ上のドアと当たっていたら次の面へ。
				for (int i = 0; i < doors.Count; i++)
				{
					var door = doors[i];
					var doorRect = door.Rect;
					//プレイヤーの矩形がドアの矩形とあたっていたら。
					if (doorRect.IntersectsWith(player.Rect))
					{
						//プレイヤーデータの次の予定のスタート地点。
						var start = door.NextStartPoint;
						//エリアマップオブジェクトの名前空間。
						var areaObj = areaDataAry[door.NextAreaNumber].MapObjectData;
						//エリアの中のプレイヤースタート地点のリストのリード。
						var startList = areaObj.PlayerStartPoint;
						//プレイヤースタート地点の中のx,y等の座標。
						var startPoint = startList[start];

						player.NowAreaNumber = door.NextAreaNumber;
						player.Point = new Point(startPoint.X, startPoint.Y);

						scene.Display.Scene = new StageScene(false);
						return true;
					}
				}
				return false;
			}

			//プレイヤーが武器を持っていたら、バンバン武器を持ったりとかする。
			private void PlayerWeaponSetting()
			{
				// Keeps a swung weapon attached to the player every frame, facing the same way.
				var player = Top.scene.MapObjectLayer.Player;
				Sprite playerWeapon= player.Weapon;

				if (playerWeapon != null)
				{
					playerWeapon.Direction = player.Direction;

					if (player.WeaponID != EquipData.List.SpinCutter)
					{
						switch (player.Direction)
						{
							case Sprite.SpriteDirection.Right :
								// Facing right, the weapon's top-left sits on the player's
								// top-right corner. Facing left, it is shifted one weapon width
								// left of the player's top-left, so it ends at the player's left
								// edge.
								playerWeapon.Location = player.Rect.TopRight;
								break;
							
							case Sprite.SpriteDirection.Left:
								playerWeapon.Location = player.Rect.TopLeft;
								playerWeapon.Location.X -= player.Weapon.Width;
								break;
						}
					}
					else
					{
						// SpinCutter ignores direction and sits 10 pixels up and left of the
						// player's top-left corner.
						playerWeapon.Location.X = player.Rect.Left - 10;
						playerWeapon.Location.Y = player.Rect.Top - 10;
					}
				}
			}

			//プレイヤーの攻撃の追加チェック、および実行メソッド。
			//武器、ショット、ボムの追加をしています。
			//武器を振ったら攻撃中との判定が入ります。
			//Trueを返したら、そこで移動をやめる。非参照
			private bool CheckPlayerAddAttack()
			{
				// player.Pattern is the attack recovery counter, and 0 means the player is free to
				// start an attack. Otherwise PlayerAttackWait counts it down and true is returned,
				// so the walking animation does not advance during recovery.
				var player = Top.scene.MapObjectLayer.Player;
				//攻撃中じゃなかったら。
				if (player.Pattern == 0)
				{
					//プレイヤーの攻撃の追加。
					return PlayerAddAttack(player);
				}
				//攻撃中だったら。
				else
				{
					//攻撃中かの判定。
					PlayerAttackWait(player);
					return true;
				}
			}

			//現在使用中の武器のアクション。
			private void PlayerWeaponAction()
			{
				// Only the BarrierSword acts here: while it is visible, enemy shots touching its
				// rectangle are removed.
				var player = Top.scene.MapObjectLayer.Player;
				var weapon = player.Weapon;
				//使用中の武器も表示判定もあり。
				if (player.IsWeaponVisible && weapon != null)
				{
					if(player.WeaponID == EquipData.List.BarrierSword)
					{
						for (int i = 0; i < Top.scene.MapObjectLayer.EnemyShot.Count; i++)
						{
							if (weapon.Rect.IntersectsWith(Top.scene.MapObjectLayer.EnemyShot[i].Rect))
							{
								Top.scene.MapObjectLayer.EnemyShot.RemoveAt(i);
							}
						}
					}
				}
			}

			/// <summary>
			/// プレイヤーの攻撃の間の処理。
			/// </summary>
			/// <param name="player">プレイヤー。</param>
			private void PlayerAttackWait(MapObjectState.Player player)
			{
				// The counter runs down from the value set by the attack. The hit becomes active
				// at 5 and the weapon is cleared at 0. Example: LongSword starts at 20, so the
				// weapon is hidden for 14 frames, visible with frame 4 from 5 down to 1, and gone
				// at 0. Shots and bombs also set 10, but their Weapon is null, so weapon hit tests
				// skip them.
				player.Pattern--;
				//半分のところで判定発生、アニメ生成。
				if (player.Pattern == 5)
				{
					player.IsWeaponVisible = true;
					player.ShowNumber = 4;
				}
				else if (player.Pattern == 0)
				{
					player.Weapon = null;
					player.IsWeaponVisible = false;
					player.ShowNumber = 0;
				}
			}

			//プレイヤーの攻撃の追加メソッド。
			//追加したらTrue。どれも使ってないFalseを返す。
			private bool PlayerAddAttack(MapObjectState.Player player)
			{
				// Only one attack starts per frame, checked in the order weapon, shot, bomb.
				// isPlayerAttack is set for any accepted key press, even when the shot or bomb
				// then fails for lack of ammunition.
				var scene = Top.scene;
				//決定キーが押されていたら。
				if (scene.CheckKeyPress(Scene.UseKey.OkayKey) == Scene.KeyPressState.OkayPress)
				{
					Top.isPlayerAttack = true;
					PlayerAddWeapon(player);
					return true;
				}

				//取り消しキーが押されていたら。
				else if (scene.CheckKeyPress(Scene.UseKey.CancelKey) == Scene.KeyPressState.OkayPress)
				{
					Top.isPlayerAttack = true;
					return PlayerAddShot(player);
				}

				//ボムキーが押されていたら。
				else if (scene.CheckKeyPress(Scene.UseKey.BombShotKey) == Scene.KeyPressState.OkayPress)
				{
					Top.isPlayerAttack = true;
					return PlayerAddBomb(player);
				}
				return false;
			}

			//プレイヤー武器の追加。
			private void PlayerAddWeapon(MapObjectState.Player player)
			{
				//ミッション用。
				PlayData.Instance.StageClearInUseWeaponCount ++;

				//武器の種類によって攻撃時間（攻撃で隙が生じるディレイ）を変えます。
				switch (player.WeaponID)
				{
					// Recovery is 20 frames for LongSword and SlashKnife, 7 for HolySword and 10
					// for the rest. With the hit starting at 5, this also sets how soon the hit
					// arrives: HolySword after 2 frames, LongSword after 15. The sprite below is
					// taken from PlayerWeapon by WeaponID, so WeaponID must index that list.
					case EquipData.List.LongSword:		//スピア。
					case EquipData.List.SlashKnife:		//ブーメラン。
						player.Pattern = 20;
						break;

					case EquipData.List.HolySword:		//ファイアソード。
						player.Pattern = 7;
						break;
					
					default:
						player.Pattern = 10;
						break;
				}
				//武器の攻撃の指示を出す。
				player.ShowNumber = 3;
				//プレイヤーの武器の初期化。
				player.Weapon = new Sprite(BitmapResource.List.PlayerWeapon[player.WeaponID]);
			}

			//プレイヤーショットの追加。
			private bool PlayerAddShot(MapObjectState.Player player)
			{
				//ミッション用。
				PlayData.Instance.StageClearInUseShotCount ++;

				//ショットチャージ用変数の追加。
				if (player.ShotLimit > 0)
				{
					//プレイヤーのショット本数を減らします。
					player.ShotLimit--;
					//表示する情報も減らす。
					player.ShowNumber = 4;

					//ショットの種類によって、足すショットの場所を調整。
					switch (player.ShotID)
					{
						// ShotID picks the firing pattern; any ID other than these three fires one
						// straight shot.
						case EquipData.List.DoubleShot:				//ダブルショット。
							PlayerAddDoubleShot(player);
							break;
						case EquipData.List.TripleShot:				//トリプルショット。
							PlayerAddTripleShot(player);
							break;
						case EquipData.List.CrossShot:				//クロスショット。
							PlayerAddCrossShot(player);
							break;
						default:				//それ以外はここ。
							PlayerAddAnotherShot(player);
							break;
					}

					//ショットを打った後に打つまでのディレイを出現させます。
					//ディレイによって連続攻撃が出来なくなります。
					player.Pattern = 10;

					return true;
				}

				// With ShotLimit at 0 nothing is fired, no recovery is set and false is returned.
				// The usage counter above has still been incremented.
				return false;
			}

			//プレイヤーボムの追加。
			private bool PlayerAddBomb(MapObjectState.Player player)
			{
				var top = Top;
				var bombAry = top.scene.MapObjectLayer.Bomb;

				//ミッション用。
				PlayData.Instance.StageClearInUseBombCount ++;

				//スイッチボムを２つ起動した時、２つとも爆発する。
				if (top.useSwitchBomb)
				{
					// The usage counter above is incremented before either branch. While
					// useSwitchBomb is set, the press detonates the switch bombs and returns
					// false: no bomb is placed and BombLimit is untouched.
					top.useSwitchBomb = false;
					ChangeSwitchBombExplosion(bombAry);
					return false;
				}
				//上の時以外はここ。
				else
				{
					// With BombLimit at 0 nothing happens and false is returned.
					if (player.BombLimit > 0)
					{
						MakePlayerBomb(player, bombAry);
						return true;
					}
					return false;
				}
			}

			//スイッチボムが２つ同時に起動したら２つとも爆発させる。
			private void ChangeSwitchBombExplosion(List<AttackObjectState.Bomb> bombAry)
			{
				// Only unexploded switch bombs are set off. Resetting Pattern to 0 before
				// Explosion starts the 15-frame blast timer counted in BombAction.Loop.
				for (int i = 0; i < bombAry.Count; i++)
				{
					var bomb = bombAry[i];
					//起動していないスイッチボムを起動してあげる。
					if (!bomb.IsExplosion && bomb.DataID == EquipData.List.SwitchBomb)
					{
						bomb.Pattern = 0;
						bomb.Explosion();
					}
				}
			}

			//プレイヤーの設置ボムを生成。
			private void MakePlayerBomb(MapObjectState.Player player, List<AttackObjectState.Bomb> bombAry)
			{
				// The bomb starts at the player's point, facing the player's direction. It costs
				// one from BombLimit and sets a 10-frame recovery.
				var makeBomb = new AttackObjectState.Bomb(player.BombID);

				player.BombLimit -= 1;
				player.ShowNumber = 4;
				makeBomb.Direction = player.Direction;
				makeBomb.Point = player.Point;
				player.Pattern = 10;

				//爆弾リストに追加。
				bombAry.Add(makeBomb);
			}

			/// <summary>
			/// プレイヤーのダブルショットを追加する処理。
			/// </summary>
			/// <param name="player">プレイヤー。</param>
			private void PlayerAddDoubleShot(MapObjectState.Player player)
			{
				// Two shots are added, the first facing right and the second left regardless of
				// the player's facing, and each is placed in front of the player on its own side.
				var shotAry = Top.scene.MapObjectLayer.PlayerShot;

				//ダブルショットは左右逆向きのショットを追加する。
				for (int i = 0; i < 2; i++)
				{
					var addShot = AttackObjectState.Shot.CreatePlayerShot(player, 0);
					if(i == 0) addShot.Direction = Sprite.SpriteDirection.Right;
					else addShot.Direction = Sprite.SpriteDirection.Left;
					PlayerShotPositionSettingNormal(player, addShot);
					shotAry.Add(addShot);
				}
			}

			/// <summary>
			/// プレイヤーのトリプルショットを追加する処理。
			/// </summary>
			/// <param name="player">プレイヤー。</param>
			private void PlayerAddTripleShot(MapObjectState.Player player)
			{
				// The loop index is passed as CreatePlayerShot's second argument, and all three
				// shots take the player's facing. TripleShotAction drifts a shot up for No 0, down
				// for No 1, and keeps any other No level.
				var shotAry = Top.scene.MapObjectLayer.PlayerShot;

				//トリプルショットは上、正面、下の３つ追加する。
				for (int i = 0; i < 3; i++)
				{
					var shot = AttackObjectState.Shot.CreatePlayerShot(player, i);
					shot.Direction = player.Direction;
					PlayerShotPositionSettingNormal(player, shot);
					shotAry.Add(shot);
				}
			}

			/// <summary>
			/// プレイヤーのクロスショットを追加する処理。
			/// </summary>
			/// <param name="player">プレイヤー。</param>
			private void PlayerAddCrossShot(MapObjectState.Player player)
			{
				var crossShot = AttackObjectState.Shot.CreatePlayerShot(player, 0);
				var scene = Top.scene;
				var shotAry = scene.MapObjectLayer.PlayerShot;

				crossShot.Direction = player.Direction;

				//クロスショットはそれぞれの方向にショットを追加する。
				if (scene.CheckKeyPress(Scene.UseKey.UpKey) != Scene.KeyPressState.NoPress)
				{
					// Holding Up when firing sends the shot straight up with No 1, starting one
					// player height above the player's top. Holding Down sends it down with No 2
					// from the player's bottom. Otherwise it is placed like a forward shot, and Up
					// wins when both are held.
					crossShot.No = 1;
					crossShot.Point = new Point(player.X, player.Rect.Top - player.Rect.Height);
				}
				else if (scene.CheckKeyPress(Scene.UseKey.DownKey) != Scene.KeyPressState.NoPress)
				{
					crossShot.No = 2;
					crossShot.Point = new Point(player.X, player.Rect.Bottom);
				}
				else
				{
					PlayerShotPositionSettingNormal(player, crossShot);
				}

				shotAry.Add(crossShot);
			}

			/// <summary>
			/// プレイヤーの特殊ショット以外を追加する処理。
			/// </summary>
			/// <param name="player">プレイヤー。</param>
			private void PlayerAddAnotherShot(MapObjectState.Player player)
			{
				// One shot in the player's facing direction, placed in front of the player.
				var anoShot = AttackObjectState.Shot.CreatePlayerShot(player, 0);
				var shotAry = Top.scene.MapObjectLayer.PlayerShot;

				anoShot.Direction = player.Direction;
				PlayerShotPositionSettingNormal(player, anoShot);
				shotAry.Add(anoShot);
			}

			/// <summary>
			/// プレイヤーの通常のショットの位置を調整するメソッド。
			/// </summary>
			/// <param name="player">プレイヤー。</param>
			/// <param name="playerShot">プレイヤーの追加するショット。</param>
			private void PlayerShotPositionSettingNormal(MapObjectState.Player player, AttackObjectState.Shot playerShot)
			{
				//通常の弾道を基準として、正面に座標を移動させます。
				switch (playerShot.Direction)
				{
					// Facing left, the shot starts one player width left of X; facing right, it
					// starts at the player's right edge. Y is the player's Y. Any other direction
					// leaves the point CreatePlayerShot gave.
					case Sprite.SpriteDirection.Left :
						playerShot.Point = new Point(player.X - player.Rect.Width, player.Y);
						break;
					
					case Sprite.SpriteDirection.Right :
						playerShot.Point = new Point(player.Rect.Right, player.Y);
						break;
				}
			}

			//プレイヤーがダメージを受けた時のメソッド。
			internal void PlayerSetDamage(MapObjectState.Player player)
			{
				//ダメージ加算の無敵状態でなければダメージ。
				if (player.DamageTime == 0)
				{
					// A hit only applies while DamageTime is 0, so several hits in one frame, or
					// during the following 60 frames, cost a single point. Clearing Weapon ends
					// any swing in progress.
					player.Vitality -= 1;
					player.Weapon = null;
					player.DamageTime = playerDamageTime * 2;

					AddBlood(player);
				}
			}

			//無敵状態の時に行いたいこと。
			private void PlayerNonDamageState(MapObjectState.Player player)
			{
				// The values seen here are after PlayerAction's decrement. The mask is switched on
				// when DamageTime reaches 30, set again at 10, and switched off at 1 or 0.
				switch (player.DamageTime)
				{
					case 0:
					case 1:
						//無敵状態終了の時に画像を戻す。
						player.IsUseMask = false;
						break;

					case 10:
					case 30:
						player.IsUseMask = true;
						break;
				}
			}

			//プレイヤーダメージ時の移動。
			private void PlayerDamageTime(MapObjectState.Player player)
			{
				// Knockback moves X directly by 2 pixels per frame against the facing direction,
				// so facing left pushes the player right. Gravity, wall push-out and the edge
				// clamp then act on MoveX and MoveY as in normal movement.
				switch(player.Direction)
				{
					case Sprite.SpriteDirection.Left:
						player.X += 2.0;
						break;

					case Sprite.SpriteDirection.Right:
						player.X -= 2.0;
						break;
				}
				Gravity(player);
				//壁と当り判定を取る。
				CharaWallOut(player);
				//プレイヤーが画面外に行かない用にする。
				CharaMapEndOut(player);
				player.ShowNumber = 5;
			}

			/// <summary>
			/// エネミー一般のループアクション。
			/// </summary>
			private void EnemyLoop()
			{
				var enemyAry = Top.scene.MapObjectLayer.Enemies;

				for (int i = 0; i < enemyAry.Count; i++)
				{
					var enemy = enemyAry[i];

					//エネミーの無敵時間。
					enemy.DamageTime--;

					// The damage mask set by EnemySetDamage is cleared on the frame DamageTime
					// counts down to 0.
					if (enemy.DamageTime == 0) enemy.IsUseMask = false;
					// A living enemy acts, then takes hits from the player's weapon and shots, and
					// only then hurts the player on contact. An enemy killed this frame therefore
					// no longer hurts.
					if (!enemy.IsDead)
					{
						EnemyAction(enemy);
						EnemyAndPlayerAttackHit(enemy);
						EnemyAndPlayerHit(enemy);
					}
					else
					{
						//死んだときに何かするなら。
						if (enemy.EnemyID == EnemyData.List.NeedleRat)
						{
							// A dead NeedleRat keeps hurting the player on contact.
							EnemyAndPlayerHit(enemy);
						}
						if (enemy.EnemyID == EnemyData.List.MetalGuardian)
						{
							// A dead MetalGuardian is replaced at once by a Gunner 20 pixels to
							// its right. The method then returns, so enemies later in the list
							// skip this frame, including their SetMove.
							var newEnemy = new MapObjectState.Enemy(EnemyData.List.Gunner);
							newEnemy.X = enemy.X + 20;
							newEnemy.Y = enemy.Y;

							enemyAry.Add(newEnemy);
							enemyAry.Remove(enemy);
							return;
						}
						// Other dead enemies lose their weapon. A carried bomb is released with
						// frame 0 and IsStop cleared, so BombAction resumes moving and timing it.
						// The body then falls with gravity and wall push-out but no edge clamp.
						enemy.IsWeaponVisible = false;
						enemy.Weapon = null;
						if (enemy.HasBomb != null)
						{
							enemy.HasBomb.Sprite.ShowNumber = 0;
							enemy.HasBomb.IsStop = false;
							enemy.HasBomb = null;
						}
						Gravity(enemy);
						CharaWallOut(enemy);
					}

					SetMove(enemy);

					// An enemy that has fallen below the area is removed from the list.
					if (CheckCharaInDeadLine(enemy)) enemyAry.Remove(enemy);
				}
			}

			/// <summary>
			/// エネミー一般のアクションの実行。
			/// </summary>
			/// <param name="enemy">エネミー</param>
			private void EnemyAction(MapObjectState.Enemy enemy)
			{
				// An EnemyID with no case throws NotImplementedException, so enemies on a map must
				// use one of these IDs.
				switch (enemy.EnemyID)
				{
					case EnemyData.List.Jumper :	//ジャンパー
						JumperAction(enemy);
						break;

					case EnemyData.List.Rat :	//ラット
						RatAction(enemy);
						break;

					case EnemyData.List.FatCat :	//ふとねこ
						FatCatAction(enemy);
						break;

					case EnemyData.List.Orc :	//オーク
						OrcAction(enemy);
						break;

					case EnemyData.List.Bird :	//ビッグボーイ
						BirdAction(enemy);
						break;

					case EnemyData.List.NeedleRat :	//針鼠
						NeedleRatAction(enemy);
						break;

					case EnemyData.List.SpearMan :	//スピアマン
						SpearManAction(enemy);
						break;

					case EnemyData.List.Slime :	//スライム
						SlimeAction(enemy);
						break;

					case EnemyData.List.WormMan :	//ウォ―マ
						WormManAction(enemy);
						break;

					case EnemyData.List.Maid :	//ブレード
						MaidAction(enemy);
						break;

					case EnemyData.List.BlueDragon :	//ブルードラゴン
						BlueDragonAction(enemy);
						break;

					case EnemyData.List.SwordWoman :	//ソードウーマン
						SwordWomanAction(enemy);
						break;

					case EnemyData.List.LadyKnight :	//レディーナイト
						LadyKnightAction(enemy);
						break;

					case EnemyData.List.DashGirl :	//ダッシュ娘
						DashGirlAction(enemy);
						break;

					case EnemyData.List.MiniGirl :	//ミニ娘
						MiniGirlAction(enemy);
						break;

					case EnemyData.List.RuinGirls :	//廃墟娘
						RuinGirlsAction(enemy);
						break;

					case EnemyData.List.BomberMan :	//ボムボーイ
						BomberManAction(enemy);
						break;

					case EnemyData.List.Zombie :	//ゾンビ
						ZombieAction(enemy);
						break;

					case EnemyData.List.Banshee :	//バンシー
						BansheeAction(enemy);
						break;

					case EnemyData.List.FireSourl :	//炎術士
						FireSourlAction(enemy);
						break;

					case EnemyData.List.Vomiter :	//吐く人
						VomiterAction(enemy);
						break;

					case EnemyData.List.Stoker :	//火夫
						StokerAction(enemy);
						break;

					case EnemyData.List.WheelMan :	//ホイーラー
						WheelManAction(enemy);
						break;

					case EnemyData.List.Gunner :	//ガンナー
						GunnerAction(enemy);
						break;

					case EnemyData.List.MetalGuardian :	//メタルガーディアン
						MetalGuardianAction(enemy);
						break;

					case EnemyData.List.Golem :	//ゴーレム
						GolemAction(enemy);
						break;

					case EnemyData.List.BossJumper :	//ボスジャンパー
						BossJumperAction(enemy);
						break;

					case EnemyData.List.BossCanon :	//キャノン
						BossCanonAction(enemy);
						break;

					case EnemyData.List.BossShield :	//シールド
						BossShieldAction(enemy);
						break;

					case EnemyData.List.BossSwordWoman :	//ブレイド
						BossSwordWomanAction(enemy);
						break;

					case EnemyData.List.BossRuinRobot :	//レッドロ
						BossRuinRobotAction(enemy);
						break;

					case EnemyData.List.BossDropHammer :	//ドロップハンマー
						BossDropHammerAction(enemy);
						break;

					case EnemyData.List.BossDemon :	//魔王
						BossDemonAction(enemy);
						break;

					default :
						throw new NotImplementedException(string.Concat(
							"番号", enemy.EnemyID, "は無効です"
						));
				}
			}

			//敵が倒されたときに死体を表示するやつです。
			private void JumperAction(MapObjectState.Enemy enemy)
			{
				//キャラがジャンプ状態ではないとき。
				//ジャンプ状態は終わったときにしか表示する必要もなかったからこうしました。
				if (!enemy.IsJump)
				{
					//０のパターン値のままなら。
					if (enemy.Pattern == 0)
					{
						// On the ground with Pattern 0, the Jumper shows frame 1, sets a 10-frame
						// wait and jumps with power 20, whose first Gravity step is -20/4+1 = -4,
						// four pixels up. While waiting it shows frame 0 and counts down, so it
						// jumps again after 10 grounded frames.
						enemy.ShowNumber = 1;
						enemy.Pattern = 10;
						Jump(enemy, 20);
					}
					//１ではなかったら。
					else
					{
						enemy.ShowNumber = 0;
						enemy.Pattern--;
					}
				}

				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaWallOut(enemy);
			}

			//テンプレです。
			private void RatAction(MapObjectState.Enemy enemy)
			{
				// Walker template: gravity, a fixed speed put into MoveX, wall and edge
				// resolution, then TurnCheck reversing at ledges or when blocked, then Walk
				// alternating frames 0 and 1. For the Rat the speed is 2 pixels, frames switch
				// every 6 calls (delay 5), and frame 1 is shown in the air.
				Gravity(enemy);

				WalkSetMove(enemy, 2.0);

				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);

				Walk(enemy, 0, 1, 5, 1);
			}

			//テンプレです。
			private void FatCatAction(MapObjectState.Enemy enemy)
			{
				Gravity(enemy);

				WalkSetMove(enemy, 2.0);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				// Turns only when blocked (MoveX trimmed to 0 by a wall or the edge), not at
				// ledges, so a FatCat walks off edges.
				if (enemy.MoveX == 0.0) Turn(enemy);
				Walk(enemy, 0, 1, 5, 1);
			}

			//テンプレです。
			private void OrcAction(MapObjectState.Enemy enemy)
			{
				Gravity(enemy);

				// 1.5 pixels per frame; frames switch every 9 calls.
				WalkSetMove(enemy, 1.5);

				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);

				Walk(enemy, 0, 1, 8, 1);
			}

			//テンプレです。
			private void BirdAction(MapObjectState.Enemy enemy)
			{
				// No gravity: the Bird keeps its height and flies back and forth, turning only
				// when blocked.
				WalkSetMove(enemy, 2.0);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				if (enemy.MoveX == 0.0) Turn(enemy);
				Walk(enemy, 0, 1, 5, 1);
			}
			
			//テンプレです。
			private void NeedleRatAction(MapObjectState.Enemy enemy)
			{
				Gravity(enemy);

				// 5 pixels per frame; frames switch every 4 calls.
				WalkSetMove(enemy, 5.0);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);
				Walk(enemy, 0, 1, 3, 1);
			}

			//テンプレです。
			private void SpearManAction(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				Gravity(enemy);

				WalkSetMove(enemy, 1.0);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);
				Walk(enemy, 0, 1, 8, 1);
				// The spear only hurts when the enemy has a Weapon sprite and the player's
				// DamageTime is 0; the test uses full rectangles.
				if (enemy.Weapon == null || player.DamageTime != 0) return;
				if (enemy.Weapon.Rect.IntersectsWith(player.Rect))
				{
					PlayerSetDamage(player);
				}
			}

			//テンプレです。
			private void SlimeAction(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				TurnPlayerCheck(enemy);

				// Pattern 1 is the drop state: the slime falls, showing frame 3 while touching any
				// wall and frame 2 otherwise. Nothing here returns it to Pattern 0.
				if (enemy.Pattern == 1)
				{
					Gravity(enemy);
					if (CharaWallOut(enemy)) enemy.ShowNumber = 3;
					else enemy.ShowNumber = 2;
					return;
				}
				// The drop triggers when the slime is above the player (smaller Y) and its X lies
				// strictly between player.X and player.X plus the slime's width. Until then it has
				// no gravity, so it stays where it was placed, toggling frames 0 and 1 every 8
				// frames.
				if (enemy.Y < player.Y)
				{
					if (enemy.X > player.X && enemy.X < player.X + enemy.Rect.Width)
					{
						enemy.Pattern = 1;
					}
				}
				enemy.MovePattern++;
				if (enemy.MovePattern == 8)
				{
					enemy.MovePattern = 0;
					switch (enemy.ShowNumber)
					{
						case 0:
							enemy.ShowNumber = 1;
							break;
						case 1:
							enemy.ShowNumber = 0;
							break;
					}
				}
			}

			//テンプレです。
			private void WormManAction(MapObjectState.Enemy enemy)
			{
				// Walks at 1.5 pixels with no Walk call, so its frame is not changed here.
				Gravity(enemy);

				WalkSetMove(enemy, 1.5);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);
			}

			//テンプレです。
			private void MaidAction(MapObjectState.Enemy enemy)
			{
				var bullets = Top.scene.MapObjectLayer.EnemyShot;
				var player = Top.scene.MapObjectLayer.Player;

				TurnPlayerCheck(enemy);

				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);

				if (enemy.Pattern == 0)
				{
					// Pattern 0 waits until the player's rectangle touches a 440x440 square
					// starting 220 pixels up and left of the Maid's X and Y.
					var shotRange = new Rect(enemy.X - 220, enemy.Y - 220, 440, 440);
					if (shotRange.IntersectsWith(player.Rect))
					{
						enemy.Pattern = 1;
					}
					return;
				}

				if (enemy.Pattern == 1)
				{
					// At Pattern 1 a type 0 shot is fired. It starts one Maid width ahead when
					// facing left, or at the Maid's right edge when facing right; the other
					// shooting enemies place their shots the same way.
					var shot = AttackObjectState.Shot.CreateEnemyShot(0);
					var list = bullets;

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y;
					switch (shot.Direction)
					{
						case Sprite.SpriteDirection.Left:
							shot.X = enemy.X - enemy.Rect.Width;
							break;

						case Sprite.SpriteDirection.Right:
							shot.X = enemy.Rect.Right;
							break;
					}
					list.Add(shot);
				}

				// After firing, Pattern counts up: 9 shows frame 0, 73 shows frame 1, and 81 shows
				// frame 2 and returns to 1 so that the next call fires again. Once woken, the Maid
				// fires every 80 frames and never goes back to waiting.
				enemy.Pattern++;

				switch (enemy.Pattern)
				{
					case 81:
						enemy.ShowNumber = 2;
						enemy.Pattern = 1;
						break;

					case 73:
						enemy.ShowNumber = 1;
						break;

					case 9:
						enemy.ShowNumber = 0;
						break;
				}
			}

			//ブルードラゴンのアクション。
			private void BlueDragonAction(MapObjectState.Enemy enemy)
			{
				var bullets = Top.scene.MapObjectLayer.EnemyShot;

				TurnPlayerCheck(enemy);

				// MovePattern runs from 1 to 101. Up to 80, the dragon alternates frames 0 and 1
				// every 20 counts and bobs 2 pixels per frame without gravity, up for Pattern 0
				// and down for Pattern 1, reversing whenever CharaWallOut reports contact. At 81
				// it fires a type 1 shot with frame 2, it holds still until 100, and at 101 the
				// cycle restarts.
				enemy.MovePattern++;
				
				if (enemy.MovePattern < 81)
				{
					switch (enemy.MovePattern)
					{
						case 1:
						case 41:
							enemy.ShowNumber = 0;
							break;

						case 21:
						case 61:
							enemy.ShowNumber = 1;
							break;
					}

					switch (enemy.Pattern)
					{
						case 0:
							enemy.Y -= 2.0;
							break;

						case 1:
							enemy.Y += 2.0;
							break;
					}

					if (CharaWallOut(enemy))
					{
						switch (enemy.Pattern)
						{
							case 0:
								enemy.Pattern = 1;
								break;
							
							case 1:
								enemy.Pattern = 0;
								break;
						}
					}
				}
				else
				{
					if (enemy.MovePattern == 81)
					{
						var shot = AttackObjectState.Shot.CreateEnemyShot(1);

						shot.Direction = enemy.Direction;
						shot.Y = enemy.Y;
						switch (shot.Direction)
						{
							case Sprite.SpriteDirection.Left:
								shot.X = enemy.X - enemy.Rect.Width;
								break;

							case Sprite.SpriteDirection.Right:
								shot.X = enemy.Rect.Right;
								break;
						}
						bullets.Add(shot);
						enemy.ShowNumber = 2;
					}
					else if (enemy.MovePattern == 101)
					{
						enemy.MovePattern = 0;
					}
				}
			}

			//ソードウーマンのアクション。
			private void SwordWomanAction(MapObjectState.Enemy enemy)
			{
				var bullets = Top.scene.MapObjectLayer.EnemyShot;
				var player = Top.scene.MapObjectLayer.Player;

				TurnPlayerCheck(enemy);

				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				
				// Pattern 0 guards and watches a band three of its own widths wide, centred on it
				// at its own height and shrunk 2 pixels per side; the player entering the band
				// starts Pattern 1. In Pattern 0 the weapon and shot hit tests ignore hits from
				// the front.
				if (enemy.Pattern == 0)
				{
					enemy.ShowNumber = 0;
					var range = new Rect(enemy.X - enemy.Rect.Width, enemy.Y, enemy.Rect.Width * 3, enemy.Rect.Height);
					range = GetHitTestRect(range);
					if (range.IntersectsWith(player.Rect))
					{
						enemy.ShowNumber = 1;
						enemy.Pattern = 1;
					}
				}
				else if (enemy.Pattern == 1)
				{
					// Pattern 1 is a 10-frame wind-up showing frame 1.
					enemy.MovePattern++;
					if (enemy.MovePattern == 10)
					{
						enemy.MovePattern = 0;
						enemy.Pattern = 2;
					}
				}
				else if (enemy.Pattern == 2)
				{
					// Pattern 2 fires a type 2 shot on its first frame, then counts MovePattern up
					// to 10 and returns to guarding. Type 2 shots do not move, so the shot acts as
					// a short-lived hit area in front of her.
					if (enemy.MovePattern == 0)
					{
						var shot = AttackObjectState.Shot.CreateEnemyShot(2);

						shot.Direction = enemy.Direction;
						shot.Y = enemy.Y;
						switch (shot.Direction)
						{
							case Sprite.SpriteDirection.Left:
								shot.X = enemy.X - enemy.Rect.Width;
								break;

							case Sprite.SpriteDirection.Right:
								shot.X = enemy.Rect.Right;
								break;
						}
						bullets.Add(shot);
						enemy.ShowNumber = 2;
					}
					else if (enemy.MovePattern == 10)
					{
						enemy.MovePattern = 0;
						enemy.Pattern = 0;
						return;
					}
					enemy.MovePattern++;
				}
			}

			//レディーナイトのアクション。
			private void LadyKnightAction(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				Gravity(enemy);

				// Walks at 3 pixels and hurts with its Weapon sprite like SpearMan. The hit tests
				// only accept attacks from behind.
				WalkSetMove(enemy, 3.0);

				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);

				Walk(enemy, 0, 1, 8, 1);
				if (enemy.Weapon == null || player.DamageTime != 0) return;
				if (enemy.Weapon.Rect.IntersectsWith(player.Rect))
				{
					PlayerSetDamage(player);
				}
			}

			//ダッシュ娘のアクション。
			private void DashGirlAction(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				// Turns toward the player only while on the ground, so a jump keeps its direction.
				// It charges while airborne or while the vertical gap to the player is under 25
				// pixels either way.
				if (!enemy.IsJump)
				{
					TurnPlayerCheck(enemy);
				}
				if (enemy.IsJump || (player.Y - enemy.Y < 25 && enemy.Y - player.Y < 25))
				{
					WalkSetMove(enemy, 3.0);
					Walk(enemy, 1, 2, 5, 0);
					// PrevX holds X from the end of the previous charging frame, before that
					// frame's SetMove. Equality means last frame's move came to nothing, for
					// example against a wall, so it jumps with power 23.
					if (enemy.PrevX == enemy.X)
					{
						Jump(enemy, 23);
					}

					Gravity(enemy);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);

					enemy.PrevX = enemy.X;
				}
				else
				{
					// Out of range, it stands with frame 0 and PrevX is reset to 0.
					enemy.ShowNumber = 0;
					enemy.PrevX = 0.0;

					Gravity(enemy);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);
				}
			}

			//ミニ娘のアクション。
			private void MiniGirlAction(MapObjectState.Enemy enemy)
			{
				var bullets = Top.scene.MapObjectLayer.EnemyShot;

				// Pattern runs from 1 to 170. Below 100 it patrols at 3 pixels like the walker
				// template. From 100 it stands with frame 2 and fires type 3 shots at 120, 140 and
				// 160, and at 170 the cycle restarts.
				enemy.Pattern++;
				Gravity(enemy);
				if (enemy.Pattern < 100)
				{
					WalkSetMove(enemy, 3.0);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);
					TurnCheck(enemy);
					Walk(enemy, 0, 1, 5, 0);
				}
				else
				{
					enemy.ShowNumber = 2;
					switch (enemy.Pattern)
					{
						case 120:
						case 140:
						case 160:
							var shot = AttackObjectState.Shot.CreateEnemyShot(3);

							shot.Direction = enemy.Direction;
							shot.Y = enemy.Y;
							switch (shot.Direction)
							{
								case Sprite.SpriteDirection.Left:
									shot.X = enemy.X - enemy.Rect.Width;
									break;

								case Sprite.SpriteDirection.Right:
									shot.X = enemy.Rect.Right;
									break;
							}
							bullets.Add(shot);
							break;

						case 170:
							enemy.Pattern = 0;
							break;
					}
				}

				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
			}

			//廃墟娘のアクション。
			private void RuinGirlsAction(MapObjectState.Enemy enemy)
			{
				enemy.Pattern++;
				// Frames 0 and 1 alternate every 20 counts up to 79. From 80 to 99 it holds a
				// Nitro bomb created on the first of those frames, kept 20 pixels above it and
				// facing its way. At 100 the bomb is released and frame 3 shown, and at 120 the
				// count restarts.
				if (enemy.Pattern < 20) enemy.ShowNumber = 0;
				else if (enemy.Pattern < 40) enemy.ShowNumber = 1;
				else if (enemy.Pattern < 60) enemy.ShowNumber = 0;
				else if (enemy.Pattern < 80) enemy.ShowNumber = 1;
				else if (enemy.Pattern < 100)
				{
					// IsStop makes BombAction.Loop skip the bomb while it is held. IsEnemyCreator
					// makes it also explode on touching the player once released.
					AttackObjectState.Bomb stopBomb = null;
					if (enemy.HasBomb == null)
					{
						var bullets = Top.scene.MapObjectLayer.Bomb;

						stopBomb = new AttackObjectState.Bomb(EquipData.List.Nitro);
						stopBomb.IsEnemyCreator = true;
						stopBomb.IsStop = true;

						bullets.Add(stopBomb);
						enemy.HasBomb = stopBomb;
						enemy.ShowNumber = 2;
					}
					stopBomb = enemy.HasBomb;
					stopBomb.X = enemy.X;
					stopBomb.Direction = enemy.Direction;
					stopBomb.Y = enemy.Y - 20;
				}
				else if (enemy.Pattern == 100)
				{
					// HasBomb was set during counts 80 to 99, and this method only runs for a
					// living enemy, so the bomb is present to release.
					enemy.HasBomb.IsStop = false;
					enemy.HasBomb = null;
					enemy.ShowNumber = 3;
				}
				else if (enemy.Pattern == 120) enemy.Pattern = 0;

				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
			}

			//テンプレです。
			private void BomberManAction(MapObjectState.Enemy enemy)
			{
				Gravity(enemy);

				WalkSetMove(enemy, 1.5);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);
				Walk(enemy, 0, 1, 6, 1);
				// Carries a Nitro bomb at all times: it is created once with sprite frame -1 and
				// repositioned every frame, and this method never releases it. EnemyLoop releases
				// it with frame 0 when the BomberMan dies.
				AttackObjectState.Bomb stopBomb = null;
				if (enemy.HasBomb == null)
				{
					var bullets = Top.scene.MapObjectLayer.Bomb;

					stopBomb = new AttackObjectState.Bomb(EquipData.List.Nitro);
					stopBomb.IsEnemyCreator = true;
					stopBomb.IsStop = true;
					stopBomb.Sprite.ShowNumber = -1;

					bullets.Add(stopBomb);
					enemy.HasBomb = stopBomb;
					enemy.ShowNumber = 2;
				}
				stopBomb = enemy.HasBomb;
				stopBomb.X = enemy.X;
				stopBomb.Direction = enemy.Direction;
				stopBomb.Y = enemy.Y - 20;
			}

			//テンプレです。
			private void ZombieAction(MapObjectState.Enemy enemy)
			{
				// Turns toward the player only on the ground and moves at 1 pixel, with frames
				// switching every 11 calls.
				if (!enemy.IsJump) TurnPlayerCheck(enemy);

				WalkSetMove(enemy, 1.0);
				Walk(enemy, 0, 1, 10, 0);

				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
			}

			//バンシーのアクション。
			private void BansheeAction(MapObjectState.Enemy enemy)
			{
				if (enemy.Pattern == 0)
				{
					var player = Top.scene.MapObjectLayer.Player;

					// Dormant in Pattern 0, alternating ShowNumber between 0 and -1 every 30
					// frames, until the player touches a 100x100 box starting 40 pixels up and
					// left of its X and Y. It then wakes with frame 0 and stays in Pattern 1.
					enemy.MovePattern++;
					if (enemy.MovePattern == 30)
					{
						enemy.MovePattern = 0;
						switch (enemy.ShowNumber)
						{
							case 0:
								enemy.ShowNumber = -1;
								break;
							case -1:
								enemy.ShowNumber = 0;
								break;
						}
					}

					var shotRange = new Rect(enemy.X - 40, enemy.Y - 40, 100, 100);
					if (shotRange.IntersectsWith(player.Rect))
					{
						enemy.ShowNumber = 0;
						enemy.Pattern = 1;
					}
				}
				else
				{
					var player = Top.scene.MapObjectLayer.Player;

					//ジャンプ中に向きを変えさせない。
					if (enemy.IsJump || (player.Y - enemy.Y < 25 && enemy.Y - player.Y < 25))
					{
						// Awake, it charges at 5 pixels, with frames 1 and 2 every 3 calls, while
						// airborne or within 25 pixels vertically. Otherwise it shows frame 1 and
						// only falls.
						if (!enemy.IsJump) TurnPlayerCheck(enemy);

						WalkSetMove(enemy, 5.0);
						Walk(enemy, 1, 2, 2, 1);

						Gravity(enemy);
						CharaWallOut(enemy);
						CharaMapEndOut(enemy);
					}
					//プレイヤーが違う高さいるときは逃走開始。
					else
					{
						enemy.ShowNumber = 1;

						Gravity(enemy);
						CharaWallOut(enemy);
						CharaMapEndOut(enemy);
					}
				}
			}

			//炎術士のアクション。
			private void FireSourlAction(MapObjectState.Enemy enemy)
			{
				// Only animates: ShowNumber alternates between 0 and -1 every 30 frames, with no
				// movement or gravity here.
				enemy.Pattern++;
				if (enemy.Pattern == 30)
				{
					enemy.Pattern = 0;
					switch (enemy.ShowNumber)
					{
						case 0:
							enemy.ShowNumber = -1;
							break;
						case -1:
							enemy.ShowNumber = 0;
							break;
					}
				}
			}

			//吐く人のアクション。
			private void VomiterAction(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				// The state is decided at the end of each call: Pattern 1 while the Vomiter is
				// above the player and its X lies strictly between player.X and player.X plus its
				// own width, otherwise 0.
				if (enemy.Pattern == 0)
				{
					Gravity(enemy);

					WalkSetMove(enemy, 1.5);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);
					TurnCheck(enemy);
					Walk(enemy, 0, 1, 7, 1);
				}
				else
				{
					// In Pattern 1 it stays in place with frame 2 and no gravity, dropping a type
					// 4 shot every 30 frames from its bottom edge, 5 pixels in from its X.
					// MovePattern is shared with Walk's countdown in Pattern 0.
					enemy.ShowNumber = 2;
					enemy.MovePattern++;
					if (enemy.MovePattern == 30)
					{
						var shot = AttackObjectState.Shot.CreateEnemyShot(4);

						shot.Direction = enemy.Direction;
						shot.Y = enemy.Y + enemy.Rect.Height;
						shot.X = enemy.X + 5;
						Top.scene.MapObjectLayer.EnemyShot.Add(shot);
						enemy.MovePattern = 0;
					}
				}

				if (enemy.Y < player.Y)
				{
					if (enemy.X > player.X && enemy.X < player.X + enemy.Rect.Width)
					{
						enemy.Pattern = 1;
					}
					else enemy.Pattern = 0;
				}
				else enemy.Pattern = 0;
			}
			
			//火夫のアクション。
			private void StokerAction(MapObjectState.Enemy enemy)
			{
				// Charges like the DashGirl at 3 pixels but never jumps. It stands with frame 0
				// when the player is 25 or more pixels above or below.
				var player = Top.scene.MapObjectLayer.Player;

				//ジャンプ中に向きを変えさせない。
				if (enemy.IsJump || (player.Y - enemy.Y < 25 && enemy.Y - player.Y < 25))
				{
					if (!enemy.IsJump) TurnPlayerCheck(enemy);

					WalkSetMove(enemy, 3.0);
					Walk(enemy, 1, 2, 5, 0);

					Gravity(enemy);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);
				}
				else
				{
					enemy.ShowNumber = 0;

					Gravity(enemy);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);
				}
			}

			//ホイーラーのアクション。
			private void WheelManAction(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				Gravity(enemy);

				// Speeds up from 1 to 3 pixels per frame while the player is within 25 pixels
				// vertically.
				if (player.Y - enemy.Y < 25 && enemy.Y - player.Y < 25)
				{
					WalkSetMove(enemy, 3.0);
				}
				else
				{
					WalkSetMove(enemy, 1.0);
				}
				
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);
				Walk(enemy, 0, 1, 8, 0);
			}

			//ガンナーのアクション。
			private void GunnerAction(MapObjectState.Enemy enemy)
			{
				// Pattern cycle of 180: frame 0 below 100, frame 1 from 100, a type 3 shot at 150,
				// and a restart at 180. It never walks; it only falls and turns to face the
				// player.
				enemy.Pattern++;
				Gravity(enemy);

				if (enemy.Pattern < 100)
				{
					enemy.ShowNumber = 0;
				}
				else
				{
					enemy.ShowNumber = 1;
					switch (enemy.Pattern)
					{
						case 150:
							var shot = AttackObjectState.Shot.CreateEnemyShot(3);

							shot.Direction = enemy.Direction;
							shot.Y = enemy.Y;
							switch (shot.Direction)
							{
								case Sprite.SpriteDirection.Left:
									shot.X = enemy.X - enemy.Rect.Width;
									break;

								case Sprite.SpriteDirection.Right:
									shot.X = enemy.Rect.Right;
									break;
							}
							Top.scene.MapObjectLayer.EnemyShot.Add(shot);
							break;

						case 180:
							enemy.Pattern = 0;
							break;
					}
				}

				TurnPlayerCheck(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
			}

			/// <summary>
			/// Hops toward the player. After landing it waits 10 frames, then jumps with power 25
			/// and stores in PrevX the player's X distance divided by 25, zeroed below 1 and
			/// clamped to ±2; while airborne, MoveX takes that speed. Example: a player 100 pixels
			/// right gives 4, clamped to 2, and 20 pixels gives 0.8, which becomes 0.
			/// </summary>
			private void MetalGuardianAction(MapObjectState.Enemy enemy)
			{
				if (!enemy.IsJump)
				{
					if (enemy.Pattern == 0)
					{
						enemy.Pattern = 10;
						Jump(enemy, 25);
						enemy.PrevX = (Top.scene.MapObjectLayer.Player.X - enemy.X) / 25;
						if (enemy.PrevX < 1.0 && enemy.PrevX > -1.0) enemy.PrevX = 0;
						if (enemy.PrevX > 2.0) enemy.PrevX = 2.0;
						else if (enemy.PrevX < -2.0) enemy.PrevX = -2.0;
					}
					else enemy.Pattern--;
				}
				else
				{
					enemy.MoveX = enemy.PrevX;
				}

				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaMapEndOut(enemy);
				CharaWallOut(enemy);
			}

			//テンプレです。
			private void GolemAction(MapObjectState.Enemy enemy)
			{
				Gravity(enemy);

				WalkSetMove(enemy, 1.5);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
				TurnCheck(enemy);
				Walk(enemy, 0, 1, 6, 1);
			}

			//ボスジャンパー。
			private void BossJumperAction(MapObjectState.Enemy enemy)
			{
				if (!enemy.IsJump)
				{
					if (enemy.Pattern == 0)
					{
						// Same hop as MetalGuardian, with a 20-frame wait, power 30, the distance
						// divided by 30 and a clamp of ±3. It shows frame 1 on the jump frame and
						// frame 0 while waiting. Example: a player 150 pixels left gives -5,
						// clamped to -3.
						enemy.Pattern = 20;
						Jump(enemy, 30);
						enemy.PrevX = (Top.scene.MapObjectLayer.Player.X - enemy.X) / 30;
						if (enemy.PrevX < 1.0 && enemy.PrevX > -1.0) enemy.PrevX = 0;
						if(enemy.PrevX > 3.0) enemy.PrevX = 3.0;
						else if (enemy.PrevX < -3.0) enemy.PrevX = -3.0;
						enemy.ShowNumber = 1;
					}
					else
					{
						enemy.Pattern--;
						enemy.ShowNumber = 0;
					}
				}
				else
				{
					enemy.MoveX = enemy.PrevX;
				}

				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaMapEndOut(enemy);
				CharaWallOut(enemy);
			}

			//ボスキャノン。
			private void BossCanonAction(MapObjectState.Enemy enemy)
			{
				TurnPlayerCheck(enemy);
				CharaWallOut(enemy);

				// No gravity. For 39 frames it drifts 1 pixel per frame, up while MovePattern is 0
				// and down while it is 1. On the 40th frame it fires a type 3 shot 17.5 pixels
				// below its Y and flips MovePattern and its frame, so it sweeps 39 pixels each
				// way.
				enemy.Pattern++;
				if (enemy.Pattern == 40)
				{
					var shot = AttackObjectState.Shot.CreateEnemyShot(3);

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y + 17.5;
					switch (shot.Direction)
					{
						case Sprite.SpriteDirection.Left:
							shot.X = enemy.X - shot.Rect.Width;
							break;

						case Sprite.SpriteDirection.Right:
							shot.X = enemy.Rect.Right;
							break;
					}
					Top.scene.MapObjectLayer.EnemyShot.Add(shot);

					switch (enemy.MovePattern)
					{
						case 0:
							enemy.ShowNumber = 1;
							enemy.MovePattern = 1;
							break;

						case 1:
							enemy.ShowNumber = 0;
							enemy.MovePattern = 0;
							break;
					}

					enemy.Pattern = 0;
				}
				else
				{
					switch (enemy.MovePattern)
					{
						case 0:
							enemy.Y -= 1;
							break;

						case 1:
							enemy.Y += 1;
							break;
					}
				}
			}

			//ボスシールド。
			private void BossShieldAction(MapObjectState.Enemy enemy)
			{
				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);

				// From Pattern 1 to 39 it walks toward the player at 1 pixel, turning only on the
				// ground, and the hit tests treat it as shielded from the front. At 40 it shows
				// frame 2 and stands; at 70 it fires a type 3 shot, shows frame 0 and restarts.
				enemy.Pattern++;
				if (enemy.Pattern < 40)
				{
					if (!enemy.IsJump)TurnPlayerCheck(enemy);

					WalkSetMove(enemy, 1.0);
					Walk(enemy, 0, 1 ,10 , 0);
				}
				else
				{
					if (enemy.Pattern == 40)enemy.ShowNumber = 2;

					else if (enemy.Pattern == 70)
					{

						var shot = AttackObjectState.Shot.CreateEnemyShot(3);

						shot.Direction = enemy.Direction;
						shot.Y = enemy.Y + 17.5;
						switch (shot.Direction)
						{
							case Sprite.SpriteDirection.Left:
								shot.X = enemy.X - shot.Rect.Width;
								break;

							case Sprite.SpriteDirection.Right:
								shot.X = enemy.Rect.Right;
								break;
						}
						Top.scene.MapObjectLayer.EnemyShot.Add(shot);
						enemy.Pattern = 0;
						enemy.ShowNumber = 0;
					}
				}
			}

			//ボスブレードのアクション。
			private void BossSwordWomanAction(MapObjectState.Enemy enemy)
			{
				if (!enemy.IsJump)
				{
					// Grounded, it is reset to Pattern 0 and frame 0, the state in which front
					// attacks are ignored. When the player started an attack this frame, it leaps
					// with power 20 at the player's X distance divided by 20, zeroed below 1 and
					// clamped to ±6. Pattern becomes 1, so it is hittable from the front while
					// airborne.
					enemy.Pattern = 0;
					enemy.ShowNumber = 0;
					if (enemy.Pattern == 0 && Top.isPlayerAttack)
					{
						Jump(enemy, 20);
						enemy.PrevX = (Top.scene.MapObjectLayer.Player.X - enemy.X) / 20;
						if (enemy.PrevX < 1.0 && enemy.PrevX > -1.0) enemy.PrevX = 0;
						if (enemy.PrevX > 6.0) enemy.PrevX = 6.0;
						else if (enemy.PrevX < -6.0) enemy.PrevX = -6.0;
						enemy.Pattern = 1;
					}
				}
				else
				{
					enemy.Pattern = 1;
					enemy.MoveX = enemy.PrevX;
					enemy.ShowNumber = 1;
				}

				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaMapEndOut(enemy);
				CharaWallOut(enemy);
			}

			//レッドロのアクション。
			private void BossRuinRobotAction(MapObjectState.Enemy enemy)
			{
				enemy.Pattern++;
				// Pattern 1 to 39 walks at 1.5 pixels. From 40 to 59 it holds a Nitro bomb 20
				// pixels above it, at its X when facing left or 20 pixels further right when
				// facing right. At 60 it releases the bomb with frame 0, and at 110 it restarts;
				// each frame ends by facing the player.
				if (enemy.Pattern < 40)
				{
					WalkSetMove(enemy, 1.5);
					TurnCheck(enemy);
					Walk(enemy, 0, 1, 8, 1);
				}
				else
				{
					if (enemy.Pattern < 60)
					{
						AttackObjectState.Bomb stopBomb = null;
						if (enemy.HasBomb == null)
						{
							var bullets = Top.scene.MapObjectLayer.Bomb;

							stopBomb = new AttackObjectState.Bomb(EquipData.List.Nitro);
							stopBomb.IsEnemyCreator = true;
							stopBomb.IsStop = true;

							bullets.Add(stopBomb);
							enemy.HasBomb = stopBomb;
							enemy.ShowNumber = 2;
						}
						stopBomb = enemy.HasBomb;
						switch (enemy.Direction)
						{
							case Sprite.SpriteDirection.Left: stopBomb.X = enemy.X; break;
							case Sprite.SpriteDirection.Right: stopBomb.X = enemy.X + 20; break;
						}
						stopBomb.Direction = enemy.Direction;
						stopBomb.Y = enemy.Y - 20;
					}
					else if (enemy.Pattern == 60)
					{
						enemy.HasBomb.IsStop = false;
						enemy.HasBomb = null;
						enemy.ShowNumber = 0;
					}
					else if (enemy.Pattern == 110) enemy.Pattern = 0;
				}

				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
			}

			//ドロップハンマーのアクション。
			private void BossDropHammerAction(MapObjectState.Enemy enemy)
			{
				//０だったら弾を出して、１に移行。
				if (enemy.Pattern == 0)
				{
					// Four-state cycle without gravity. State 0 fires type 3 shots both ways, 10
					// pixels below its Y, and moves to state 1.
					for (int i = 0; i < 2;i++)
					{
						var shot = AttackObjectState.Shot.CreateEnemyShot(3);

						switch (i)
						{
							case 0:
								shot.Direction = Sprite.SpriteDirection.Left;
								shot.X = enemy.X - shot.Rect.Width;
								break;
							case 1:
								shot.Direction = Sprite.SpriteDirection.Right;
								shot.X = enemy.Rect.Right;
								break;
						}
						shot.Y = enemy.Y + 10;
						Top.scene.MapObjectLayer.EnemyShot.Add(shot);
					}
					enemy.ShowNumber = 1;
					enemy.Pattern = 1;
				}
				//１ならば上昇し、天井に当たったら２へ。
				else if (enemy.Pattern == 1)
				{
					// State 1 rises 2 pixels per frame by changing Y directly. When CharaWallOut
					// reports contact, it faces the player and moves to state 2.
					enemy.Y -= 2;
					if (CharaWallOut(enemy))
					{
						TurnPlayerCheck(enemy);
						enemy.ShowNumber = 0;
						enemy.Pattern = 2;
					}
				}
				else if (enemy.Pattern == 2)
				{
					var player = Top.scene.MapObjectLayer.Player;

					// State 2 moves 2 pixels per frame the way it faced on leaving the ceiling,
					// without turning, until it is above the player with the player's X strictly
					// inside its width. State 3 then drops 4 pixels per frame and, on contact,
					// faces the player and starts over.
					WalkSetMove(enemy, 2.0);
					CharaWallOut(enemy);
					CharaMapEndOut(enemy);
					if (enemy.Y < player.Y)
					{
						if (enemy.X < player.X && enemy.X + enemy.Rect.Width > player.X)
						{
							enemy.ShowNumber = 0;
							enemy.Pattern = 3;
						}
					}
				}
				else if (enemy.Pattern == 3)
				{
					//このif分はハンマー落としている時のモーション。
					enemy.Y += 4;
					if (CharaWallOut(enemy))
					{
						TurnPlayerCheck(enemy);
						enemy.Pattern = 0;
					}
				}
			}

			//ボス魔王のアクション。
			private void BossDemonAction(MapObjectState.Enemy enemy)
			{
				// MovePattern cycle of 160: frame 0 at 20 and 60. At 40 and 80 a type 4 shot falls
				// from 90 pixels above its Y at the player's X, with frame 1. At 100, 120 and 140,
				// shots of types 1, 0 and 1 leave its front 50 pixels below its Y, with frame 2.
				// At 160 both counters restart.
				enemy.MovePattern++;
				if (enemy.MovePattern == 20) enemy.ShowNumber = 0;
				else if (enemy.MovePattern == 40)
				{
					//拳。
					var shot = AttackObjectState.Shot.CreateEnemyShot(4);
					var player = Top.scene.MapObjectLayer.Player;

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y - 90;
					shot.X = player.X;
					Top.scene.MapObjectLayer.EnemyShot.Add(shot);
					enemy.ShowNumber = 1;
				}
				else if (enemy.MovePattern == 60) enemy.ShowNumber = 0;
				else if (enemy.MovePattern == 80)
				{
					//拳。
					var shot = AttackObjectState.Shot.CreateEnemyShot(4);
					var player = Top.scene.MapObjectLayer.Player;

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y - 90;
					shot.X = player.X;
					Top.scene.MapObjectLayer.EnemyShot.Add(shot);
					enemy.ShowNumber = 1;
				}
				else if (enemy.MovePattern == 100)
				{
					//妖糸ゲージ。
					var shot = AttackObjectState.Shot.CreateEnemyShot(1);
					var list = Top.scene.MapObjectLayer.EnemyShot;

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y + 50;
					switch (shot.Direction)
					{
						case Sprite.SpriteDirection.Left:
							shot.X = enemy.X + 10;
							break;
						case Sprite.SpriteDirection.Right:
							shot.X = enemy.Rect.Right - 30;
							break;
					}
					list.Add(shot);
					// Pattern 0 makes the Demon ignore shots, explosions and all weapons except
					// the Hammer. Pattern 1 lasts from the first of these shots until the restart
					// at 160.
					enemy.Pattern = 1;
					enemy.ShowNumber = 2;
				}
				else if (enemy.MovePattern == 120)
				{
					//妖糸ゲージ。
					var shot = AttackObjectState.Shot.CreateEnemyShot(0);
					var list = Top.scene.MapObjectLayer.EnemyShot;

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y + 50;
					switch (shot.Direction)
					{
						case Sprite.SpriteDirection.Left:
							shot.X = enemy.X + 10;
							break;
						case Sprite.SpriteDirection.Right:
							shot.X = enemy.Rect.Right - 30;
							break;
					}
					list.Add(shot);
					enemy.Pattern = 1;
					enemy.ShowNumber = 2;
				}
				else if (enemy.MovePattern == 140)
				{
					//妖糸ゲージ。
					var shot = AttackObjectState.Shot.CreateEnemyShot(1);
					var list = Top.scene.MapObjectLayer.EnemyShot;

					shot.Direction = enemy.Direction;
					shot.Y = enemy.Y + 50;
					switch (shot.Direction)
					{
						case Sprite.SpriteDirection.Left:
							shot.X = enemy.X + 10;
							break;
						case Sprite.SpriteDirection.Right:
							shot.X = enemy.Rect.Right - 30;
							break;
					}
					list.Add(shot);
					enemy.Pattern = 1;
					enemy.ShowNumber = 2;
				}
				else if (enemy.MovePattern == 160)
				{
					enemy.Pattern = 0;
					enemy.MovePattern = 0;
				}
				TurnPlayerCheck(enemy);
				Gravity(enemy);
				CharaWallOut(enemy);
				CharaMapEndOut(enemy);
			}

			/// <summary>
			/// 敵がプレイヤーを触ったときに当たり判定が起きるメソッド。
			/// </summary>
			/// <param name="enemy">敵。</param>
			private void EnemyAndPlayerHit(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				//敵が生きているか、棘鼠だったら判定あり。
				if (!enemy.IsDead || enemy.EnemyID == EnemyData.List.NeedleRat)
				{
					//敵がゴーレムだったら、矩形を縮めて、上下左右に関して判定をやる。
					if (enemy.EnemyID != EnemyData.List.Golem)
					{
						// Contact uses the enemy rectangle shrunk 2 pixels per side against the
						// full player rectangle.
						Rect enemyHitRect = GetHitTestRect(enemy.Rect);

						//プレイヤーと敵が当たってたら。
						if (player.Rect.IntersectsWith(enemyHitRect))
						{
							PlayerSetDamage(player);
						}
					}
					else
					{
						// The Golem can be stood on. Its rectangle minus the bottom 15 pixels
						// catches a falling player (JumpPower below 0), who is set on top and
						// carried by the Golem's MoveX. A player standing flush on top misses the
						// shrunk rectangle, whose top is 2 pixels lower, so only the sides and
						// underside hurt.
						Rect enemyHitRect = enemy.Rect;
						Rect enemyNoTopRect = GetHitTestRect(enemy.Rect);
						enemyHitRect.Height -= 15;

						if (player.Rect.IntersectsWith(enemyHitRect))
						{
							if (player.JumpPower < 0)
							{
								player.IsJump = false;
								player.JumpPower = 0;
								player.X += enemy.MoveX;
								player.Y = enemy.Y - player.Rect.Height;
							}
						}
						if (player.Rect.IntersectsWith(enemyNoTopRect))
						{
							PlayerSetDamage(player);
						}
					}
				}
			}

			/// <summary>
			/// エネミーとプレイヤーの攻撃判定を実行するメソッド。
			/// </summary>
			/// <param name="enemy">エネミー。</param>
			private void EnemyAndPlayerAttackHit(MapObjectState.Enemy enemy)
			{
				var player = Top.scene.MapObjectLayer.Player;

				// The weapon is checked before shots. A weapon hit sets DamageTime, so a shot
				// touching the same enemy this frame fails EnemyAndPlayerShotHit's DamageTime test
				// and stays in flight.
				EnemyAndPlayerWeaponHit(enemy);
				EnemyAndPlayerShotHit(enemy);
			}

			/// <summary>
			/// 敵とプレイヤーの武器による攻撃判定をとるメソッド。
			/// </summary>
			/// <param name="enemy">敵。</param>
			private void EnemyAndPlayerWeaponHit(MapObjectState.Enemy enemy)
			{
				// The hit area is the enemy's WeakRect shrunk by 2 pixels, not its whole
				// rectangle.
				var enemyHitRect = GetHitTestRect(enemy.WeakRect);

				//ダメージを受け付けない状態だったら実行しない。
				if (enemy.DamageTime == 0 && !enemy.IsDead)
				{
					var player = Top.scene.MapObjectLayer.Player;
					var playerWeapon = player.Weapon;

					//攻撃してなかったら実行しない。
					if (playerWeapon == null || !player.IsWeaponVisible) return;

					//チャーム攻撃じゃなかったら
					if(player.WeaponID != EquipData.List.Hammer)
					{
						//種の判定。
						switch (enemy.EnemyID)
						{
							// The Hammer skips these guard rules. A weapon facing the same way as
							// the enemy means the player is behind it. LadyKnight only takes hits
							// from behind. SwordWoman and BossSwordWoman block front hits in
							// Pattern 0. BossShield blocks front hits below Pattern 40 and is
							// pushed 5 pixels back when its full rectangle touches the weapon.
							// BossDemon blocks everything in Pattern 0.
							case EnemyData.List.LadyKnight:		//レディーナイトだったら、後ろから攻撃しかない。
								if (enemy.Direction != playerWeapon.Direction)
								{
									return;
								}
								break;

							case EnemyData.List.SwordWoman:		//ソードウーマンだったら攻撃して時か、後ろから攻撃しか効かない。
								if (enemy.Pattern == 0 && enemy.Direction != playerWeapon.Direction)
								{
									return;
								}
								break;

							case EnemyData.List.BossShield:		//ボスシールドは待機して時に背後からもしくは、ショットで敵に跳ね返される。
								if (enemy.Pattern < 40 && enemy.Direction != playerWeapon.Direction)
								{
									if (enemy.Rect.IntersectsWith(playerWeapon.Rect))
									{
										switch (enemy.Direction)
										{
											case Sprite.SpriteDirection.Left: enemy.X += 5d; break;
											case Sprite.SpriteDirection.Right: enemy.X -= 5d; break;
										}
									}
									return;
								}
								break;

							case EnemyData.List.BossSwordWoman:		//ボスブレードは待機して時に背後からもしくは、プレイヤーを向いて武器を放っていないときは攻撃を受け付けない。
								if (enemy.Pattern == 0 && enemy.Direction != playerWeapon.Direction) return;
								break;

							case EnemyData.List.BossDemon:		//魔王は武器も何も効かない。
								if (enemy.Pattern == 0) return;
								break;
						}
					}

					//ダメージ判定の矩形とプレイヤーの武器が当たっていたら。
					if (playerWeapon.Rect.IntersectsWith(enemyHitRect))
					{
						//プレイヤーの武器ごとのダメージ量。
						switch (player.WeaponID)
						{
							// Damage by WeaponID is 3 for 5, 2 for 9 and 1 for anything else.
							// EnemySetDamage's 20-frame immunity outlasts the weapon's 5 visible
							// frames, so one swing hits an enemy at most once.
							case 5:		//ブーメランだったら。
								EnemySetDamage(enemy, 3);
								break;

							case 9:		//グレートスピアだったら。
								EnemySetDamage(enemy, 2);
								break;

							default:
								EnemySetDamage(enemy, 1);
								break;
						}

						//ダメージを与えて敵が死んでいたら。
						if (enemy.IsDead)
						{
							//ミッション判定用。
							PlayData.Instance.DefeatEnemyTotal ++;

							// A FireSword kill removes the enemy, and any bomb it holds, from the
							// lists at once instead of leaving the body to EnemyLoop's dead
							// branch.
							enemy.EnemyDeadTimeAction();

							//チャームだったら。
							if (player.WeaponID == EquipData.List.FireSword)
							{
								//爆弾を持ってたら。
								if (enemy.HasBomb != null)
								{
									Top.scene.MapObjectLayer.Bomb.Remove(enemy.HasBomb);
									enemy.HasBomb = null;
								}

								Top.scene.MapObjectLayer.Enemies.Remove(enemy);
							}
						}
					}
				}
			}

			/// <summary>
			/// エネミーとプレイヤーのショットの攻撃判定を実行するメソッド。
			/// </summary>
			/// <param name="enemy">エネミー。</param>
			private void EnemyAndPlayerShotHit(MapObjectState.Enemy enemy)
			{
				var bullets = Top.scene.MapObjectLayer.PlayerShot;
				//エネミーの判定が出る細分化した判定。
				Rect enemyHitRect = GetHitTestRect(enemy.WeakRect);

				//ダメージを受け付けない状態だったら実行しない。
				if (enemy.DamageTime == 0 && !enemy.IsDead)
				{
					// Only the first bullet found touching the enemy is resolved; the method then
					// returns, so at most one bullet acts on an enemy per frame.
					for (int i = 0; i < bullets.Count; i++)
					{
						var bullet = bullets[i];
						var bulletKind = EquipData.Shot[bullet.DataID];

						//弾丸矩形とエネミーの矩形が当った時。
						if (bullet.Rect.IntersectsWith(enemyHitRect))
						{
							bool isNoRemove = false;
							// bullet.DataID indexes EquipData.Shot, so subtracting Shot[0] from an
							// equipment ID gives its index when the Shot entries are consecutive
							// IDs starting at Shot[0]. Bullets matched this way survive being
							// blocked by a guard.
							int firstShotID = EquipData.Shot[0];

							//ブーメランは消えない！！
							if (bullet.DataID == EquipData.List.MetalBoomerang - firstShotID || bullet.DataID == EquipData.List.KillerVoice - firstShotID)
							{
								isNoRemove = true;
							}

							//種判定。
							switch (enemy.EnemyID)
							{
								// These are the same guard rules as for weapons, using the
								// bullet's direction. A blocked bullet deals no damage and is
								// removed unless isNoRemove is set.
								case EnemyData.List.LadyKnight :		//レディーナイトだったら、後ろから攻撃しかない。
									if(enemy.Direction != bullet.Direction)
									{
										if (!isNoRemove) bullets.RemoveAt(i);
										continue;
									}
									break;

								case EnemyData.List.SwordWoman :		//ソードウーマンだったら攻撃して時か、後ろから攻撃しか効かない。
									if (enemy.Pattern == 0 && enemy.Direction != bullet.Direction)
									{
										if (!isNoRemove) bullets.RemoveAt(i);
										continue;
									}
									break;

								case EnemyData.List.BossShield :		//ボスシールドは待機して時に背後からもしくは、ショットで敵に跳ね返される。
									if (enemy.Pattern < 40 && enemy.Direction != bullet.Direction)
									{
										if (enemy.Rect.IntersectsWith(bullet.Rect))
										{
											switch (enemy.Direction)
											{
												case Sprite.SpriteDirection.Left : enemy.X += 5d; break;
												case Sprite.SpriteDirection.Right: enemy.X -= 5d; break;
											}
										}
										if (!isNoRemove) bullets.RemoveAt(i);
										continue;
									}
									break;

								case EnemyData.List.BossSwordWoman:		//ボスブレードは待機して時に背後からもしくは、プレイヤーを向いて武器を放っていないときは攻撃を受け付けない。
									if (enemy.Pattern == 0 && enemy.Direction != bullet.Direction)
									{
										if (!isNoRemove) bullets.RemoveAt(i);
										continue;
									}
									break;

								case EnemyData.List.BossDemon :		//魔王は武器も何も効かない。
									if (enemy.Pattern == 0)
									{
										if (!isNoRemove) bullets.RemoveAt(i);
										continue;
									}
									break;
							}
							// Shot damage is 1. Whether the bullet is spent depends on its
							// EquipData.Shot value: 12 and 16 stay in flight and others are
							// removed. This test is separate from isNoRemove above.
							EnemySetDamage(enemy, 1);

							if(bulletKind != 12 && bulletKind != 16)
							{
								bullets.RemoveAt(i);
							}

							//ダメージを与えたときに死んでいたら。
							//倒した時のミッション用の加算。
							if (enemy.IsDead)
							{
								PlayData.Instance.DefeatEnemyInShotTotal ++;
								PlayData.Instance.DefeatEnemyTotal ++;

								enemy.EnemyDeadTimeAction();

								// A kill adds to the shot and overall totals, plus a per-kind
								// counter for three kinds. A kill by shot value 17 removes the
								// enemy and its held bomb at once.
								switch (bulletKind)
								{
									case EquipData.List.DoubleShot : PlayData.Instance.DefeatEnemyInDoubleShot++; break;
									case EquipData.List.Boomerang : PlayData.Instance.DefeatEnemyInBoomerang++; break;
									case EquipData.List.MetalBoomerang : PlayData.Instance.DefeatEnemyInMetalBoomerang++; break;
								}

								//女の離反。
								if (bulletKind == 17)
								{
									if (enemy.HasBomb != null)
									{
										Top.scene.MapObjectLayer.Bomb.Remove(enemy.HasBomb);
										enemy.HasBomb = null;
									}

									Top.scene.MapObjectLayer.Enemies.Remove(enemy);
								}
							}

							//すでに判定を取ったので、抜け出す。
							return;
						}
					}
				}
			}

			/// <summary>
			/// 敵がダメージを受けた時の処理。
			/// </summary>
			/// <param name="enemy">敵。</param>
			/// <param name="damage">ダメージ数。</param>
			internal void EnemySetDamage(MapObjectState.Enemy enemy, int damage)
			{
				// A hit is ignored while DamageTime is nonzero and otherwise starts 20 frames of
				// immunity. A survivor gets the damage mask, which EnemyLoop clears when
				// DamageTime reaches 0; a killed enemy gets none.
				if (enemy.DamageTime == 0)
				{
					enemy.Vitality -= damage;
					enemy.DamageTime = 20;

					if (!enemy.IsDead) enemy.IsUseMask = true;
					else enemy.IsUseMask = false;

					//血のアニメを出現させる。
					AddBlood(enemy);
				}
			}

			//キャラクターをプログラム上で歩かせる処理。(MoveXとかMoveY使った移動でも可。)
			//Delay*4+Delay*4が歩る速度になる。
			private void Walk(MapObjectState.Chara chara, int move0, int move1, int delay, int jump)
			{
				//ジャンプ中じゃないとき。
				if (chara.MoveY == 0.0)
				{
					//歩いていたら。
					if (chara.MoveX != 0.0)
					{
						//ウエイトが終わっていたら。
						if (chara.MovePattern == 0)
						{
							//足踏みウェイト加算。
							chara.MovePattern = delay;

							//二枚のコマを交互に出現するため、
							//交互の動作を作り出している。
							if (chara.ShowNumber == move0) chara.ShowNumber = move1;
							else chara.ShowNumber = move0;
						}
						else chara.MovePattern--;
					}
				}
				//ジャンプ中だったら止まったようにする。
				else
				{
					// Reached when MoveY is nonzero, that is, while rising or falling. A character
					// resting flush on a floor has MoveY 0, because CharaCompensationWall sets it
					// to wall.Top - Rect.Bottom. Clearing MovePattern makes the first step after
					// landing switch frame at once. On the ground, frames swap every delay + 1
					// calls, so a delay of 5 gives every 6.
					chara.MovePattern = 0;
					chara.ShowNumber = jump;
				}
			}

			/// <summary>
			/// 対象をチェックしてから向きを変えます。（エネミー）
			/// 壁判定があったら、向きを変えます。
			/// </summary>
			/// <param name="enemy">エネミー。</param>
			private void TurnCheck(MapObjectState.Enemy enemy)
			{
				// Turns when there is no floor ahead while grounded, or when MoveX is 0, which
				// after CharaWallOut and CharaMapEndOut means a wall or the area edge blocked the
				// step. It must run after those two calls for the blocked case to be seen.
				bool isTurn = false;
				if (!enemy.IsJump && TurnFloorCheck(enemy)) isTurn = true;
				if (enemy.MoveX == 0.0) isTurn = true;
				if (isTurn) Turn(enemy);
			}
			/// <summary>
			/// 進行方向の足元に床がないかをチェックします。
			/// </summary>
			/// <param name="enemy">エネミー。</param>
			private bool TurnFloorCheck(MapObjectState.Enemy enemy)
			{
				// The probe is a box of the enemy's own size directly below and ahead of it,
				// shrunk by 1 pixel per side. Example: enemy Rect (100,50,20,30) facing right
				// gives (121,81,18,28). Any wall, or trap flagged IsWall, touching the probe
				// counts as floor, and false is returned.
				Rect floorRect = new Rect();

				floorRect.Y = enemy.Rect.Bottom;
				floorRect.Width = enemy.Rect.Width;
				floorRect.Height = enemy.Rect.Height;
				switch (enemy.Direction)
				{
					case Sprite.SpriteDirection.Right:		//正面が右だったら。
						floorRect.X = enemy.Rect.Right;
						break;

					case Sprite.SpriteDirection.Left:		//正面が左だったら。
						floorRect.X = enemy.Rect.Left - enemy.Rect.Width;
						break;
				}
				floorRect.X += 1.0;
				floorRect.Width -= 2.0;
				floorRect.Y += 1.0;
				floorRect.Height -= 2.0;

				//マップデータのリストを取り出す。
				for (int i = 0; i < Top.scene.MapObjectLayer.Wall.Count; i++)
				{
					Rect wall = Top.scene.MapObjectLayer.Wall[i];

					//矩形に歩く床があったら向きを続ける。
					if (wall.IntersectsWith(floorRect))
					{
						return false;
					}
				}

				for (int i = 0; i < Top.scene.MapObjectLayer.Trap.Count; i++)
				{
					var trap = Top.scene.MapObjectLayer.Trap[i];

					//矩形に歩く床があったら向きを続ける。
					if (trap.IsWall && trap.Rect.IntersectsWith(floorRect))
					{
						return false;
					}
				}

				return true;
			}
			/// <summary>
			/// Swaps Left and Right; any other direction is left unchanged.
			/// </summary>
			private void Turn(MapObjectState.Enemy enemy)
			{
				switch (enemy.Direction)
				{
					case Sprite.SpriteDirection.Left:
						enemy.Direction = Sprite.SpriteDirection.Right;
						break;

					case Sprite.SpriteDirection.Right:
						enemy.Direction = Sprite.SpriteDirection.Left;
						break;
				}
			}

			/// <summary>
			/// 敵が正面をプレイヤーに向けさせる処理です。
			/// </summary>
			/// <param name="enemy">敵</param>
			private void TurnPlayerCheck(MapObjectState.Enemy enemy)
			{
				// Faces the enemy toward the player by comparing X; equal X keeps the current
				// direction.
				var player = Top.scene.MapObjectLayer.Player;

				//プレイヤーが左にいたら。
				if (player.X < enemy.X)
				{
					enemy.Direction = Sprite.SpriteDirection.Left;
				}
				//プレイヤーが右にいたら。
				else if (player.X > enemy.X)
				{
					enemy.Direction = Sprite.SpriteDirection.Right;
				}
			}

			//キャラを歩く速度の引数を入力するとその分だけ降る量を決めるメソッド。
			private void WalkSetMove(MapObjectState.Chara chara, double moveNum)
			{
				// Overwrites MoveX rather than adding to it, so the last caller in a frame decides
				// the horizontal step. Other directions leave MoveX unchanged.
				switch (chara.Direction)
				{ 
					case Sprite.SpriteDirection.Left:
						chara.MoveX = -1 * moveNum;
						break;

					case Sprite.SpriteDirection.Right:
						chara.MoveX = moveNum;
						break;
				}
			}

			//キャラクターがジャンプする時の戦術。
			private void Jump(MapObjectState.Chara chara, int jumpPower)
			{
				//キャラがジャンプしていなかったら。
				if (!chara.IsJump)
				{
					// A jump only starts when IsJump is false. Gravity sets IsJump on every call,
					// and only a landing clears it (wall push-out from above, a lift, a belt or
					// the Golem).
					chara.IsJump = true;
					chara.JumpPower = jumpPower;
				}
			}

			//重力の計算式。
			private void Gravity(MapObjectState.Chara chara)
			{
				//基礎値を整数。切り捨て除算により代表の商を作成。
				int nValue = -1 * chara.JumpPower / 4 + 1;
				//8より大きかったら。
				//落ちれな過ぎてシミュレーションゲームみたいになるのを阻止する。
				if (nValue > 8) { nValue = 8; }
				//降下上限。
				else if (nValue < -8) { nValue = -8; }

				//降下推進用。
				chara.IsJump = true;
				// Speed comes from JumpPower before the decrement: -JumpPower/4 + 1, with integer
				// division truncating toward zero, clamped to ±8. Example: power 30 gives -30/4 =
				// -7, so 6 pixels up. The rise slows as power falls, is 0 for powers 4 to 7, turns
				// downward at 3, and reaches the 8-pixel cap at -28. MoveY is overwritten, not
				// added to.
				chara.JumpPower -= 1;
				//落下の値決。
				chara.MoveY = nValue;
			}

			//キャラクターの移動を実行する物です。
			private void SetMove(MapObjectState.Chara chara)
			{
				//キャラクターの座標にMove値を足してやる。
				chara.X += chara.MoveX;
				// Applies the frame's MoveX and MoveY and then clears them. Every adjustment by
				// behaviour, gravity and wall resolution must happen before this call, and each
				// frame starts with no pending movement.
				chara.Y += chara.MoveY;

				//移動値を初期化する。
				chara.MoveX = 0.0;
				chara.MoveY = 0.0;
			}
		}

		/// <summary>
		/// 仕掛けのアクションを実行するクラス。
		/// </summary>
		private sealed class TrapAction : ActionBase
		{
			/// <summary>
			/// 仕掛けを実行するクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="top">アクションリストの参照。</param>
			internal TrapAction(StageSceneActionList top)
				: base(top) { }

			/// <summary>
			/// 仕掛けのアクションを実行します。
			/// </summary>
			internal override void Loop()
			{
				var scene = Top.scene;
				var area = scene.AreaLayer;
				var traps = scene.MapObjectLayer.Trap;

				// トラップループ。
				for (int i = 0; i < traps.Count; i++)
				{
					var trap = traps[i];

					// A TrapID with no case throws NotImplementedException. After each trap's
					// action, TrapDeleteCheck removes it if it has left the area.
					switch (trap.TrapID)
					{
						case TrapData.List.BreakingWall: //破壊できる壁。
							BreakingWallAction(trap);
							break;

						case TrapData.List.HorizonMoveLift: //横移動リフトパターン。
							HorizonMoveLiftAction(trap);
							break;

						case TrapData.List.VerticalMoveLift: //上移動リフトパターン。
							VerticalMoveLiftAction(trap);
							break;

						case TrapData.List.DropDownLift: //下移動リフトパターン。
							DropDownLift(trap);
							break;

						case TrapData.List.LightSwitch: //ライトスイッチ。
							LightSwitchAction(trap);
							break;

						case TrapData.List.BlueAndRedSwitch: //青赤スイッチ。
							BlueAndRedSwitch(trap);
							break;

						case TrapData.List.RedWall: //赤い壁。
							RedWallAction(trap);
							break;

						case TrapData.List.BlueWall: //青の壁。
							BlueWallAction(trap);
							break;

						case TrapData.List.EnemyWall: //エネミー壁。
							EnemyWallAction(trap);
							break;

						case TrapData.List.LightBlock: // 照明ブロック(吹雪な照明じゃないよ。)との判定。
							LightBlockAction(trap);
							break;

						case TrapData.List.BeltConveyor: //ベルトコンベア。
							BeltConveyorAction(trap);
							break;

						case TrapData.List.WallSkirter: //壁挟み。
							WallSkirterAction(trap);
							break;

						case TrapData.List.Needle: //針山。
							NeedleAction(trap);
							break;

						case TrapData.List.Burner: //燃焼塔。
							BurnerAction(trap);
							break;

						case TrapData.List.DropHammer: //ドロップハンマー。
							DropHammerAction(trap);
							break;
						case TrapData.List.Cannon:	//キャノン。
							CannonAction(trap);
							break;

						default:
							throw new NotImplementedException(string.Concat(
								"番号 ", trap.TrapID, " の仕掛けはありません"
							));
					}

					//マップ外に出ると削除。
					TrapDeleteCheck(trap);
				}
			}

			//マップ外に出たら削除チェック。
			private void TrapDeleteCheck(MapObjectState.Trap trap)
			{
				// Removes a trap once its X or Y is strictly more than one trap size outside the
				// area. Example: in a 640-wide area, a 32-wide trap is removed when X exceeds 672
				// or drops below -32.
				var scene = Top.scene;
				var area = scene.AreaLayer;
				var traps = scene.MapObjectLayer.Trap;

				double nLeftLimit = -1 * trap.Rect.Width;			//左の移動制限。
				double nTopLimit = -1 * trap.Rect.Height;			//上の移動制限。
				double nRightLimit = area.Width + trap.Rect.Width;	//右端の移動制限。
				double nBottomLimit = area.Height + trap.Rect.Height;	//下端の移動制限。

				if (trap.X < nLeftLimit || trap.Y < nTopLimit)
				{
					traps.Remove(trap);
				}
				else if (trap.X > nRightLimit || trap.Y > nBottomLimit)
				{
					traps.Remove(trap);
				}
			}

			//横移動の床を対象の方向に対象の行動をさせるメソッド。
			private void HorizonMoveLiftDirecionChange(MapObjectState.Trap trap,Rect wall)
			{
				// wall is a copy, shrunk 2 pixels per side. On contact the lift reverses and snaps
				// flush to the shrunk wall, overlapping the real wall by 2 pixels. Example: moving
				// right into a wall whose Left is 300, the lift's right edge is set to 302.
				wall = GetHitTestRect(wall);

				if (trap.Rect.IntersectsWith(wall))
				{
					switch (trap.Direction)
					{
						case Sprite.SpriteDirection.Left:
							trap.Direction = Sprite.SpriteDirection.Right;
							trap.X = wall.Right;
							break;

						case Sprite.SpriteDirection.Right:
							trap.Direction = Sprite.SpriteDirection.Left;
							trap.X = wall.X - trap.Rect.Width;
							break;
					}
				}
			}

			//縦移動の床の設置する座標を変えて、対象の移動先を変更する処理。
			//対象がリフトに運ばれている状態を記述したら処理終了。
			/*
			trapと処理上運ばれているプレイヤー、エネミーの位置調整の兼ね合いが不味い。
			例として、実行する内容がif(undo){}else{}だと、undoの時にリフトのほうが移動するが、
			プレイヤーやエネミーのMoveXによる位置指定のほうが早く実行されるため、キャラは位置が
			食い違ったなかリフトの座標が変更されキャラはリフトと接触せず、処理が実行されないなどあった。
			if(undo){}else{}を２つに分ける事で見事回避する。
			この内容には下記のメソッドも同じ。
			なお壁一枚一枚と床判定を分けているのは、ABCの矩形に当たると、
			Aの用意した矩形とBの床には当たらないが、Cの床には当たる状態が
			あり、とても雑な処理ならaまたはc、b矩形で矩形線上中央に当てて
			処理を実行させるしかないため、それにプラスしてエネミー等の別の
			床が横に現れた時に縦から横に移動方向を変えて衝突の回数を減らす
			ためにこのような処理の仕方を行っています。
			 */
			//尚、この処理をするやつはすべてリフトだけしか行わない。
			private bool VerticalMoveLiftPatternChange(MapObjectState.Trap trap, Rect wall)
			{
				// The shrunk wall is extended downward by the player's height, so a rising lift
				// reverses one player height below a ceiling, while a sinking lift meets the
				// unextended top. Pattern 0 (rising) becomes 1 and the lift is put just under the
				// extended area; Pattern 1 becomes 0 and it sits on the shrunk top. ShowNumber
				// follows the new Pattern, and true reports a reversal.
				wall = GetHitTestRect(wall);
				wall.Height = wall.Height + Top.scene.MapObjectLayer.Player.Rect.Height;
				if (trap.Rect.IntersectsWith(wall))
				{
					switch (trap.Pattern)
					{
						case 0:
							trap.Pattern = 1;
							trap.Y = wall.Bottom;
							break;

						case 1:
							trap.Pattern = 0;
							trap.Y = wall.Y - trap.Rect.Height;
							break;
					}
					trap.ShowNumber = trap.Pattern;
					return true;
				}
				return false;
			}

			//移動床に対象が乗った時の処理。
			private void PlayerRideMoveLift(MapObjectState.Trap trap ,double mx, double my)
			{
				// liftRect is taken before the lift moves, so the landing test uses the lift's
				// previous top strip while the rider is placed on its new Y.
				var player = Top.scene.MapObjectLayer.Player;
				Rect liftRect = trap.Rect;
				bool isJumpTiming = false;
				double kyori = 0;

				//キャラクターの位置に合わせて、移動床の位置を決める。
				trap.X += mx;
				trap.Y += my;

				//リフトがキャラよりも上にあるか判定。
				kyori = trap.Y - player.Rect.Bottom;
				isJumpTiming = kyori <= 3 || kyori >= -3;

				//移動する床にキャラが当たってたら当たり判定をする。
				if (player.JumpPower < 0 && isJumpTiming != false && GetTopRect(liftRect).IntersectsWith(player.Rect))
				{
					// Traps run after CharaAction's Gravity has decremented JumpPower, so a rider
					// reset to 0 on the last frame reads -1 here and is carried again each frame.
					// A player still rising has positive JumpPower and passes through from below.
					// The rider moves by the lift's horizontal step and is set on its top.
					player.IsJump = false;
					player.JumpPower = 0;
					player.X += mx;
					player.Y = trap.Y - player.Rect.Height;
				}
			}

			//仕掛け物と主人公との判定。２ブロックの仕掛けで使いまわすので
			//Trapを使って矩形を判定しています。
			private void PlayerAndDamageTrapHit(MapObjectState.Trap trap)
			{
				var top = Top;
				var player = top.scene.MapObjectLayer.Player;
				// The trap rectangle is shrunk by 2 pixels per side. Damage goes through
				// CharaAction.PlayerSetDamage, so its invulnerability rule applies.
				Rect objRect = GetHitTestRect(trap.Rect);
				
				//仕掛けと主人公が当ったら。
				if (objRect.IntersectsWith(player.Rect))
				{
					top.charaAction.PlayerSetDamage(player);
				}
			}

			//仕掛けからショットをトラップが持つ位置と方向を調整して出す処理。
			private void AddEnemyShot(MapObjectState.Trap trap, int shotNo)
			{
				// Places the shot like enemy shots, one trap width ahead when facing left. It also
				// resets trap.Pattern to 0, which restarts the timing cycle of BurnerAction and
				// CannonAction.
				var shot = AttackObjectState.Shot.CreateEnemyShot(shotNo);

				shot.Direction = trap.Direction;
				shot.Y = trap.Y;
				switch (trap.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X = trap.X - trap.Rect.Width;
						break;
					case Sprite.SpriteDirection.Right:
						shot.X = trap.Rect.Right;
						break;
				}
				Top.scene.MapObjectLayer.EnemyShot.Add(shot);
				trap.Pattern = 0;
			}

			//破壊できる壁と矩形が当たったときに実行するメソッド。
			private void BreakingWallAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var mapObj = scene.MapObjectLayer;
				var playerShot = mapObj.PlayerShot;
				var playerBomb = mapObj.Bomb;
				var player = mapObj.Player;
				var trapList = mapObj.Trap;
				Rect r;
				//プレイヤー武器との判定。
				if (player.IsWeaponVisible && player.Weapon != null)
				{
					// A visible weapon sprite breaks the wall when its rectangle, shrunk by 2
					// pixels, touches the wall.
					r = GetHitTestRect(player.Weapon.Rect);
					if (r.IntersectsWith(trap.Rect))
					{
						trapList.Remove(trap);
					}
				}

				//ショットとの判定チェック。
				for (int i = 0; i < playerShot.Count; i++)
				{
					var shot = playerShot[i];
					int kind = EquipData.Shot[shot.DataID];
					// A player shot touching the shrunk wall breaks it. The shot is spent unless
					// its EquipData.Shot value is 12 or 16, the same rule as for enemies.
					if (shot.Rect.IntersectsWith(GetHitTestRect(trap.Rect)))
					{
						if(kind != 12 && kind != 16)
						{
							playerShot.RemoveAt(i);
						}
						trapList.Remove(trap);
					}
				}

				//ボムとの判定チェック
				for (int i = 0; i < playerBomb.Count; i++)
				{
					var bomb = playerBomb[i];
					// Only an exploding bomb breaks the wall. List.Remove returns false when the
					// trap is already gone, so repeated removals in one frame have no effect.
					if (bomb.IsExplosion && bomb.Rect.IntersectsWith(trap.Rect))
					{
						trapList.Remove(trap);
					}
				}
			}

			//横移動床の処理をするメソッド。
			private void HorizonMoveLiftAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var area = scene.AreaLayer;
				var walls = scene.MapObjectLayer.Wall;
				var traps = scene.MapObjectLayer.Trap;

				//プレイヤーが乗っていたら。
				switch (trap.Direction)
				{
					case Sprite.SpriteDirection.Left :
						// Moves 1.5 pixels per frame in its direction, carrying a rider. It then
						// reverses on walls, wall traps and LightBlocks, and is finally clamped to
						// the area so that it also reverses at either edge.
						PlayerRideMoveLift(trap, -1.5, 0.0);
						break;
					
					case Sprite.SpriteDirection.Right:
						PlayerRideMoveLift(trap, 1.5, 0.0);
						break;
				}

				//Wallのリストを取り出す。
				for (int i = 0; i < walls.Count; i++)
				{
					//床の矩形が壁の矩形と触っていたら方向を変更する。
					HorizonMoveLiftDirecionChange(trap, walls[i]);
				}

				//Trapのリストを取り出す。
				for (int i = 0; i < traps.Count; i++)
				{
					if (traps[i].IsWall || traps[i].TrapID == TrapData.List.LightBlock)
					{
						//床の矩形が壁の矩形と触っていたら方向を変更する。
						HorizonMoveLiftDirecionChange(trap, traps[i].Rect);
					}
				}

				// Example: in a 640-wide area, a 64-wide lift is held between X 0 and 576.
				if (trap.Rect.X < 0)
				{
					trap.Direction = Sprite.SpriteDirection.Right;
					trap.X = 0;
				}
				else if (trap.X > area.Width - trap.Rect.Width)
				{
					trap.Direction = Sprite.SpriteDirection.Left;
					trap.X = area.Width - trap.Rect.Width;
				}
			}

			//縦移動床の処理をするメソッド。
			private void VerticalMoveLiftAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var walls = scene.MapObjectLayer.Wall;
				var traps = scene.MapObjectLayer.Trap;
				var player = scene.MapObjectLayer.Player;

				//プレイヤーが乗っていたら。
				switch (trap.Pattern)
				{
					// Pattern 0 rises and Pattern 1 sinks at 1.5 pixels per frame, carrying a
					// rider; VerticalMoveLiftPatternChange flips the pattern on contact.
					case 0: PlayerRideMoveLift(trap, 0, -1.5); break;
					case 1: PlayerRideMoveLift(trap, 0, 1.5); break;
				}

				//Wallのリストを取り出す。
				for (int i = 0; i < walls.Count; i++)
				{
					VerticalMoveLiftPatternChange(trap, walls[i]);
				}

				//Trapのリストを取り出す。
				for (int i = 0; i < traps.Count; i++)
				{
					if (traps[i].IsWall || traps[i].TrapID == TrapData.List.LightBlock)
					{
						VerticalMoveLiftPatternChange(trap, traps[i].Rect);
					}
				}
			}

			//下移動床の処理をするメソッド
			private void DropDownLift(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var walls = scene.MapObjectLayer.Wall;
				var traps = scene.MapObjectLayer.Trap;
				var player = scene.MapObjectLayer.Player;

				//プレイヤーが乗っていたら。
				switch (trap.Pattern)
				{
					// Pattern 0 waits until a falling player (JumpPower below 0) overlaps the
					// lift's full rectangle. Pattern 1 then sinks 2 pixels per frame, carrying the
					// rider.
					case 0:
						if (player.JumpPower < 0 && trap.Rect.IntersectsWith(player.Rect))
						{
							trap.Pattern = 1;
						}
						break;

					case 1:
						PlayerRideMoveLift(trap, 0, 2);
						break;
				}

				//Wallのリストを取り出す。
				for (int i = 0; i < walls.Count; i++)
				{
					//上のメソッドは色々楽させて戴きました。ありがとうございます。
					//壁には判定とも横や同じ軸の擦れもあっては不味いです。
					//色々脆すぎる処理です。
					if (VerticalMoveLiftPatternChange(trap, walls[i]))
					{
						// Any contact reported by VerticalMoveLiftPatternChange removes the lift
						// instead of reversing it, and the immediate return stops further tests on
						// the removed trap.
						traps.Remove(trap);
						return;
					}
				}

				//Trapのリストを取り出す。
				for (int i = 0; i < traps.Count; i++)
				{
					if (traps[i].IsWall || traps[i].TrapID == TrapData.List.LightBlock)
					{
						if (VerticalMoveLiftPatternChange(trap, traps[i].Rect))
						{
							traps.Remove(trap);
							return;
						}
					}
				}
			}

			//ライトスイッチの仕掛け処理。
			private void LightSwitchAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var player = scene.MapObjectLayer.Player;
				Rect playerRect = player.Rect;

				// Touching the switch calls scene.OnLight on every frame of contact. The switch
				// shows frame 0 while the scene reports IsLight and frame 1 otherwise.
				if (playerRect.IntersectsWith(trap.Rect))
				{
					scene.OnLight();
				}
				if (scene.IsLight) trap.ShowNumber = 0;
				else trap.ShowNumber = 1;
			}

			//仕掛け判定の実行。
			private void BlueAndRedSwitch(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var player = scene.MapObjectLayer.Player;
				Rect playerRect = player.Rect;

				// Pattern 1 marks that the player is still on the switch, so one contact toggles
				// ColorSwitchPressing once, and stepping off resets Pattern for the next press.
				// The frame follows the new colour: 1 for Blue, 0 for Red.
				if (playerRect.IntersectsWith(trap.Rect))
				{
					//スイッチが押されていないかどうかの判定。
					if (trap.Pattern == 0)
					{
						//押してるスイッチを切り替える。
						trap.Pattern = 1;
						switch (scene.ColorSwitchPressing)
						{
							case StageScene.ColorSwitchState.Red :
								scene.ColorSwitchPressing = StageScene.ColorSwitchState.Blue;
								trap.ShowNumber = 1;
								break;
							case StageScene.ColorSwitchState.Blue:
								scene.ColorSwitchPressing = StageScene.ColorSwitchState.Red;
								trap.ShowNumber = 0;
								break;
						}
					}
				}
				else trap.Pattern = 0;
			}

			//赤い壁の切り替え。
			private void RedWallAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				// Solid only while the scene-wide colour is Red. Character, bomb, shot, floor and
				// lift tests read IsWall, so switching colour opens or closes the wall for all of
				// them at once.
				switch (scene.ColorSwitchPressing)
				{
					case StageScene.ColorSwitchState.Red :
						trap.IsWall = true;
						trap.ShowNumber = 1;
						break;
					case StageScene.ColorSwitchState.Blue:
						trap.IsWall = false;
						trap.ShowNumber = 0;
						break;
				}
			}

			//青い壁の切り替え。
			private void BlueWallAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;

				// Mirror of RedWallAction: solid only while the colour is Blue.
				switch (scene.ColorSwitchPressing)
				{
					case StageScene.ColorSwitchState.Red:
						trap.IsWall = false;
						trap.ShowNumber = 0;
						break;
					case StageScene.ColorSwitchState.Blue:
						trap.IsWall = true;
						trap.ShowNumber = 1;
						break;
				}
			}

			//エネミー支配床の切り替え。
			private void EnemyWallAction(MapObjectState.Trap trap)
			{
				// A single living enemy keeps the EnemyWall traps in place. With none alive,
				// including an empty enemy list, EnemyWall traps are removed from the trap list.
				var mapObj = Top.scene.MapObjectLayer;
				var enemyAry = mapObj.Enemies;
				var trapAry = mapObj.Trap;

				//もし、エネミーが一人でも生きていたら、処理は実行しない。
				for (int i = 0; i < enemyAry.Count; i++)
				{
					var enemy = enemyAry[i];
					if (!enemy.IsDead) return;
				}

				for (int i = 0; i < trapAry.Count; i++)
				{
					//エネミーの支配する床のみを削除。
					if (trapAry[i].TrapID == TrapData.List.EnemyWall) trapAry.RemoveAt(i);
				}
			}

			//ライトブロックとの判定。
			private void LightBlockAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var area = scene.AreaLayer;
				var walls = scene.MapObjectLayer.Wall;
				var traps = scene.MapObjectLayer.Trap;
				bool isLightBlock = false;

				// The block rests when it touches the top strip of any wall, or of another trap
				// that is a wall or LightBlock; otherwise it falls 2.5 pixels per frame. Either
				// way, PlayerRideMoveLift carries a rider standing on it.
				for (int i = 0; i < walls.Count; i++)
				{
					Rect r = trap.Rect;
					if (r.IntersectsWith(GetTopRect(walls[i])))
					{
						isLightBlock = true;
						break;
					}
				}
				if (!isLightBlock)
				{
					for (int i = 0; i < traps.Count; i++)
					{
						if (traps[i] != trap && (traps[i].IsWall || traps[i].TrapID == TrapData.List.LightBlock))
						{
							Rect r = trap.Rect;
							if (r.IntersectsWith(GetTopRect(traps[i].Rect)))
							{
								isLightBlock = true;
								break;
							}
						}
					}
				}

				if (isLightBlock) PlayerRideMoveLift(trap, 0, 0);
				else PlayerRideMoveLift(trap, 0, 2.5);
			}

			//ベルトコンベア判定の処理。
			private void BeltConveyorAction(MapObjectState.Trap trap)
			{
				var player = Top.scene.MapObjectLayer.Player;

				// Animation frames 0 and 1 swap every 15 frames.
				trap.Pattern++;
				if (trap.Pattern == 15)
				{
					trap.Pattern = 0;
					switch (trap.ShowNumber)
					{
						case 0:
							trap.ShowNumber = 1;
							break;

						case 1:
							trap.ShowNumber = 0;
							break;
					}
				}

				// A falling player touching the belt's top strip is landed on it and moved 2
				// pixels per frame in the belt's direction.
				if (player.JumpPower < 0 && GetTopRect(trap.Rect).IntersectsWith(player.Rect))
				{
					player.IsJump = false;
					player.JumpPower = 0;
					switch (trap.Direction)
					{
						case Sprite.SpriteDirection.Left:
							player.X -= 2;
							break;

						case Sprite.SpriteDirection.Right:
							player.X += 2;
							break;
					}
					player.Y = trap.Y - player.Rect.Height;
				}
			}

			private void WallSkirterAction(MapObjectState.Trap trap)
			{

				// Traces a square, 40 frames each going right, down, left and up at 1 pixel per
				// frame. It is back at its start every 160 frames and hurts the player on contact.
				if (trap.Pattern < 40) trap.X += 1;
				else if (trap.Pattern < 80) trap.Y += 1;
				else if (trap.Pattern < 120) trap.X -= 1;
				else if (trap.Pattern < 160) trap.Y -= 1;
				trap.Pattern++;

				if (160 == trap.Pattern) trap.Pattern = 0;

				PlayerAndDamageTrapHit(trap);
			}

			//針山のアクション。
			private void NeedleAction(MapObjectState.Trap trap)
			{
				// Static; it only hurts the player on contact.
				PlayerAndDamageTrapHit(trap);
			}

			//燃焼塔のアクション。
			private void BurnerAction(MapObjectState.Trap trap)
			{
				// Frames 0 to 3 each last 20 counts. At 80 it fires a type 1 shot, and
				// AddEnemyShot's reset plus the increment below start the next cycle at 1, so it
				// fires every 80 frames.
				if (trap.Pattern < 20) trap.ShowNumber = 0;
				else if (trap.Pattern < 40) trap.ShowNumber = 1;
				else if (trap.Pattern < 60) trap.ShowNumber = 2;
				else if (trap.Pattern < 80) trap.ShowNumber = 3;
				else if (trap.Pattern == 80)
				{
					AddEnemyShot(trap, 1);
				}
				trap.Pattern++;
			}

			//ドロップハンマーのアクション。
			private void DropHammerAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var area = scene.AreaLayer;
				bool isTopWall = false;
				var mapObj = scene.MapObjectLayer;
				var walls = mapObj.Wall;
				var traps = mapObj.Trap;
				var player = mapObj.Player;

				// Hurts the player on contact in every state, including at rest.
				PlayerAndDamageTrapHit(trap);

				switch (trap.Pattern)
				{
					case 0:		//通常の状態、真下にプレイヤーが来たら降下する。
						// Pattern 0 waits until the player's Y is below the hammer's bottom and
						// the two overlap horizontally (strictly).
						if (player.Y > trap.Rect.Bottom)
						{
							if (player.Rect.Right > trap.Rect.Left && player.Rect.Left < trap.Rect.Right)
							{
								trap.Pattern = 1;
							}
						}
						break;

					case 1:		//下降している時すべての床と判定を取っている。
					case 2:		//上昇している時すべての床と判定を取っている。
						switch (trap.Pattern)
						{
							case 1:
								// Pattern 1 falls 5 pixels per frame and Pattern 2 rises 3. On
								// touching a shrunk wall, or another wall or LightBlock trap, the
								// step is undone and the state advances: falling becomes rising,
								// and rising becomes resting. Example: a hammer falling onto a
								// floor is put back up by 5, then climbs 3 per frame until it
								// meets the ceiling.
								trap.Y += 5;
								break;

							case 2:
								trap.Y -= 3;
								break;
						}
						for (int i = 0; i < walls.Count; i++)
						{
							if (trap.Rect.IntersectsWith(GetHitTestRect(walls[i])))
							{
								isTopWall = true;
								break;
							}
						}
						if (!isTopWall)
						{
							for (int i = 0; i < traps.Count; i++)
							{
								if (traps[i] != trap)
								{
									if (traps[i].IsWall || traps[i].TrapID == TrapData.List.LightBlock)
									{
										if (trap.Rect.IntersectsWith(GetHitTestRect(traps[i].Rect)))
										{
											isTopWall = true;
											break;
										}
									}
								}
							}
						}
						if (isTopWall)		//床に当たった時の判定を実行。
						{
							switch (trap.Pattern)
							{
								case 1:
									trap.Y -= 5;
									trap.Pattern = 2;
									break;

								case 2:
									trap.Y += 3;
									trap.Pattern = 0;
									break;
							}
						}
						break;
				}
			}

			//キャノンのアクション。
			private void CannonAction(MapObjectState.Trap trap)
			{
				var scene = Top.scene;
				var area = scene.AreaLayer;
				var mapObj = scene.MapObjectLayer;
				var walls = mapObj.Wall;
				var traps = mapObj.Trap;
				var player = mapObj.Player;
				bool isTopWall = false;

				// Rests when it touches the top strip of a wall, or of another wall or LightBlock
				// trap; otherwise it falls 2.5 pixels per frame.
				for (int i = 0; i < walls.Count; i++)
				{
					if (trap.Rect.IntersectsWith(GetTopRect(walls[i])))
					{
						isTopWall = true;
						break;
					}
				}
				if (!isTopWall)
				{
					for (int i = 0; i < traps.Count; i++)
					{
						if (traps[i] != trap)
						{
							if (traps[i].IsWall || traps[i].TrapID == TrapData.List.LightBlock)
							{
								if (trap.Rect.IntersectsWith(GetTopRect(traps[i].Rect)))
								{
									isTopWall = true;
									break;
								}
							}
						}
					}
				}

				if (!isTopWall)
				{
					trap.Y += 2.5;
				}

				// Faces left when the player's X is smaller. Otherwise it faces right when
				// player.X plus the cannon's width exceeds its X.
				if (player.X < trap.X)
				{
					trap.Direction = Sprite.SpriteDirection.Left;
				}
				else if (player.X + trap.Rect.Width > trap.X)
				{
					trap.Direction = Sprite.SpriteDirection.Right;
				}

				// Fires a type 3 shot when Pattern reaches 70. AddEnemyShot resets Pattern to 0,
				// so it fires every 70 frames.
				trap.Pattern++;
				if (trap.Pattern == 70)
				{
					AddEnemyShot(trap, 3);
				}
			}
		}

		/// <summary>
		/// ショットのアクションを実行するクラス。
		/// </summary>
		private sealed class ShotAction : ActionBase
		{
			/// <summary>
			/// ショットを実行するクラスの新しいインスタンスを初期化します。
			/// </summary>
			/// <param name="top">アクションリストの参照。</param>
			internal ShotAction(StageSceneActionList top)
				: base(top) { }

			/// <summary>
			/// ショットの全体的アクション。
			/// </summary>
			internal override void Loop()
			{
				// Player shots move and expire first, then enemy shots move, expire and hit the
				// player. Player shots hit enemies in CharaAction, which ran earlier in the frame.
				PlayerShotLoop();
				EnemyShotLoop();
			}

			//プレイヤー側のショットのループアクション。
			private void PlayerShotLoop()
			{
				var shotAry = Top.scene.MapObjectLayer.PlayerShot;

				//プレイヤーの全てのショット。
				for (int i = 0; i < shotAry.Count; i++)
				{
					var shot = shotAry[i];

					// Pattern is the shot's age in frames, which CheckShotDelete compares with
					// each kind's lifetime.
					shot.Pattern++;

					// Dispatch uses the equipment ID stored in EquipData.Shot at the shot's
					// DataID. An ID with no case is neither moved nor expired here.
					switch (EquipData.Shot[shot.DataID])
					{
						case EquipData.List.NormalShot: //ノーマルショット。
							NormalShotAction(shot);
							break;

						case EquipData.List.Boomerang: // ブーメランショット。
							BoomerangAction(shot);
							break;

						case EquipData.List.MetalBoomerang: // メタルブーメランショット。
							MetalBoomerangAction(shot);
							break;

						case EquipData.List.DoubleShot: //ダブルショット。
							DoubleShotAction(shot);
							break;

						case EquipData.List.TripleShot: //トリプルショット。
							TripleShotAction(shot);
							break;

						case EquipData.List.CrossShot: //クロスショット。
							CrossShotAction(shot);
							break;

						case EquipData.List.KillerVoice: // 妖糸ショット。
							KillerVoiceAction(shot);
							break;

						case EquipData.List.LaserBeam: //波動ショット。
							LaserBeamAction(shot);
							break;
					}
				}
			}

			//ノーマルショットのアクション。
			private void NormalShotAction(AttackObjectState.Shot shot)
			{
				// 2.5 pixels per frame; removed after 100 frames, at a wall, or beyond the area's
				// side.
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left :
						shot.X -= 2.5;
						break;
					
					case Sprite.SpriteDirection.Right :
						shot.X += 2.5;
						break;
				}
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, true);
			}

			// ブーメランショットのアクション。
			private void BoomerangAction(AttackObjectState.Shot shot)
			{
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left :
						shot.X -= 2.0;
						break;
					
					case Sprite.SpriteDirection.Right :
						shot.X += 2.0;
						break;
				}
				// 2 pixels per frame. At age 50 it turns back, so when it is removed after age 100
				// it is about where it was fired. It passes through walls.
				if(shot.Pattern == 50) ShotDirecionChange(shot);
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, false);
			}

			// メタルブーメランショットのアクション。
			private void MetalBoomerangAction(AttackObjectState.Shot shot)
			{
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 2.0;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 2.0;
						break;
				}
				// Same path as BoomerangAction: it turns back at age 50 and passes through walls.
				if (shot.Pattern == 50) ShotDirecionChange(shot);
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, false);
			}

			//ダブルショットのアクション。
			private void DoubleShotAction(AttackObjectState.Shot shot)
			{
				// 2 pixels per frame; stopped by walls.
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 2.0;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 2.0;
						break;
				}
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, true);
			}

			//トリプルショットのアクション。
			private void TripleShotAction(AttackObjectState.Shot shot)
			{
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 2.0;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 2.0;
						break;
				}

				// Besides the 2-pixel horizontal step, No 0 climbs and No 1 sinks by 1 pixel per
				// frame, fanning the three shots out.
				switch (shot.No)
				{
					case 0:
						shot.Y -= 1.0;
						break;

					case 1 :
						shot.Y += 1.0;
						break;
				}

				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, true);
			}

			//クロスショットのアクション。
			private void CrossShotAction(AttackObjectState.Shot shot)
			{
				// No 0 travels horizontally, No 1 straight up and No 2 straight down, at 2 pixels
				// per frame. The area test is horizontal only, so vertical shots end by wall
				// contact or the age limit.
				switch (shot.No)
				{
					case 0:
						switch (shot.Direction)
						{
							case Sprite.SpriteDirection.Left:
								shot.X -= 2.0;
								break;

							case Sprite.SpriteDirection.Right:
								shot.X += 2.0;
								break;
						}
						break;

					case 1:
						shot.Y -= 2.0;
						break;

					case 2:
						shot.Y += 2.0;
						break;
				}
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, true);
			}

			//妖糸パターンショットのアクション。
			private void KillerVoiceAction(AttackObjectState.Shot shot)
			{
				// Speed grows with age, so after n frames the shot has moved 0.05·n·(n+1) pixels.
				// Example: at age 80, its lifetime, that is 324 pixels. It passes through walls.
				double moveNum = shot.Pattern * 0.1;
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= moveNum;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += moveNum;
						break;
				}
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 80, false);
			}

			private void LaserBeamAction(AttackObjectState.Shot shot)
			{
				// 2.5 pixels per frame; stopped by walls.
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 2.5;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 2.5;
						break;
				}
				// ヒットテストを行って画面外なら座標を消す。
				CheckShotDelete(shot, Top.scene.MapObjectLayer.PlayerShot, 100, true);
			}

			//敵側のショットのループアクション。
			private void EnemyShotLoop()
			{
				var mapObj = Top.scene.MapObjectLayer;
				var player = mapObj.Player;
				var shotAry = mapObj.EnemyShot;


				//敵の全てのショット。
				for (int i = 0; i < shotAry.Count; i++)
				{
					var shot = shotAry[i];
					var enemyShots = BitmapResource.List.EnemyShots;

					shot.Pattern++;

					// The kind is found by matching SpriteNum against entries 0 to 4 of
					// BitmapResource.List.EnemyShots. A sprite matching none of them neither moves
					// nor expires, but it still hurts the player.
					if (shot.SpriteNum == enemyShots[0]) EnemyShot0Action(shot);
					else if (shot.SpriteNum == enemyShots[1]) EnemyShot1Action(shot);
					else if (shot.SpriteNum == enemyShots[2]) EnemyShot2Action(shot);
					else if (shot.SpriteNum == enemyShots[3]) EnemyShot3Action(shot);
					else if (shot.SpriteNum == enemyShots[4]) EnemyShot4Action(shot);

					// Player contact uses the shot rectangle shrunk by 2 pixels. Type 2 shots stay
					// after a hit and the others are removed; Remove does nothing if
					// CheckShotDelete already dropped the shot this frame.
					if (player.Rect.IntersectsWith(GetHitTestRect(shot.Rect)))
					{
						Top.charaAction.PlayerSetDamage(player);
						if (shot.SpriteNum != enemyShots[2])
						{
							shotAry.Remove(shot);
						}
					}
				}
			}

			//エネミーショット共通アクション。
			private void EnemyShot0Action(AttackObjectState.Shot shot)
			{
				// 4 pixels per frame, lifetime 100, stopped by walls.
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 4;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 4;
						break;
				}

				CheckShotDelete(shot, Top.scene.MapObjectLayer.EnemyShot, 100, true);
			}

			private void EnemyShot1Action(AttackObjectState.Shot shot)
			{
				// 2 pixels per frame, lifetime 100, stopped by walls.
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 2;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 2;
						break;
				}

				CheckShotDelete(shot, Top.scene.MapObjectLayer.EnemyShot, 100, true);
			}

			private void EnemyShot2Action(AttackObjectState.Shot shot)
			{
				// Never moves, passes through walls and expires after 10 frames. With the hit rule
				// above, it works as a brief stationary hit area.
				CheckShotDelete(shot, Top.scene.MapObjectLayer.EnemyShot, 10, false);
			}

			private void EnemyShot3Action(AttackObjectState.Shot shot)
			{
				// Same movement and lifetime as EnemyShot1Action.
				switch (shot.Direction)
				{
					case Sprite.SpriteDirection.Left:
						shot.X -= 2;
						break;

					case Sprite.SpriteDirection.Right:
						shot.X += 2;
						break;
				}

				CheckShotDelete(shot, Top.scene.MapObjectLayer.EnemyShot, 100, true);
			}

			private void EnemyShot4Action(AttackObjectState.Shot shot)
			{
				// Falls 3 pixels per frame, ignoring walls, for a 60-frame life, about 180 pixels
				// of drop.
				shot.Y += 3;

				CheckShotDelete(shot, Top.scene.MapObjectLayer.EnemyShot, 60, false);
			}

			//ショットの向きを変える処理。
			private void ShotDirecionChange(AttackObjectState.Shot shot)
			{
				// Swaps Left and Right; any other direction is left unchanged.
				switch (shot.Direction )
				{
					case Sprite.SpriteDirection.Left:
						shot.Direction = Sprite.SpriteDirection.Right;
						break;

					case Sprite.SpriteDirection.Right:
						shot.Direction = Sprite.SpriteDirection.Left;
						break;
				}
			}

			//ショットの削除処理。
			private void CheckShotDelete(AttackObjectState.Shot shot, List<AttackObjectState.Shot> list, int deleteTime, bool isWallThroughNo)
			{
				// Removes the shot when its age is strictly greater than deleteTime, when
				// isWallThroughNo is true and it touches a wall, or when it is a shot width beyond
				// either side of the area. Example: a deleteTime of 100 removes it on the frame
				// Pattern becomes 101.
				bool isRemove = false;

				if (shot.Pattern > deleteTime) isRemove = true;
				if (isWallThroughNo && CheckShotAndWallHit(shot)) isRemove = true;
				if (CheckShotMapEnd(shot)) isRemove = true;
				if (isRemove) list.Remove(shot);
			}
		}

		/// <summary>
		/// Moves unexploded bombs by type and detonates them by timer or contact. An exploded bomb
		/// damages characters each frame until its Pattern reaches 15 and is then deleted.
		/// </summary>
		private sealed class BombAction : ActionBase
		{
			internal BombAction(StageSceneActionList top)
				: base(top) { }

			internal override void Loop()
			{
				var player = Top.scene.MapObjectLayer.Player;
				var bombAry = Top.scene.MapObjectLayer.Bomb;
				

				for (int i = 0; i < bombAry.Count; i++)
				{
					var bomb = bombAry[i];

					// Bombs still held by an enemy (IsStop) are skipped entirely, so their Pattern
					// stays frozen until release.
					if (bomb.IsStop) continue;

					// Pattern is the bomb's age before the explosion and the blast timer after it;
					// each call to Explosion here is preceded by resetting Pattern to 0.
					bomb.Pattern++;

					if (!bomb.IsExplosion)
					{
						switch (bomb.DataID)
						{
							case EquipData.List.NormalBomb :
							case EquipData.List.MiniBomb :
							case EquipData.List.BlackHole :
								NormalBombAction(bomb);
								break;

							case EquipData.List.SwitchBomb :
								Top.useSwitchBomb = true;
								SwitchBombAction(bomb);
								break;

							case EquipData.List.Nitro :
								NitroBombAction(bomb);
								break;

							case EquipData.List.ArsenalBazooka:
								ArsenalBazookaAction(bomb);
								break;
							
							default :
								// A bomb DataID with no case throws NotImplementedException.
								throw new NotImplementedException();
						}
					}
					else
					{
						// The blast is tested against enemies and then the player, with no check
						// of who made the bomb, so the player's own bombs can hurt the player.
						EnemyAndExplosionHit(bomb);
						PlayerAndExplosionHit(bomb);
						// Deleted when Pattern reaches 15, so a blast lasts 15 frames after
						// Explosion has reset the count.
						if (bomb.Pattern == 15) BombDelete(bomb);
					}
				}
			}

			// 普通の爆弾の処理です。
			private void NormalBombAction(AttackObjectState.Bomb bomb)
			{
				BombDrop(bomb);
				BombMapEndOut(bomb);
				BombWallOut(bomb, false);

				// Falls in BombDrop's arc, comes to rest against walls, and explodes once its age
				// passes 60; Pattern is reset to 0 to start the blast timer.
				if (bomb.Pattern > 60)
				{
					bomb.Pattern = 0;
					bomb.Explosion();
				}
			}

			//スイッチボムの特殊動作
			private void SwitchBombAction(AttackObjectState.Bomb bomb)
			{
				BombDrop(bomb);
				BombMapEndOut(bomb);
				BombWallOut(bomb, false);

				// Never explodes by itself. Its age is held at 60, which also keeps BombDrop's
				// fall speed at (60-20)/4 = 10 pixels per frame. It detonates through
				// ChangeSwitchBombExplosion when the bomb key is pressed again.
				if (bomb.Pattern > 60)
				{
					bomb.Pattern = 60;
				}
			}

			//ニトロの特殊動き
			private void NitroBombAction(AttackObjectState.Bomb bomb)
			{
				BombDrop(bomb);
				BombMapEndOut(bomb);
				// Explodes on the first wall contact. An enemy-made Nitro also explodes on
				// touching the player, using the shrunk bomb rectangle, and any Nitro explodes on
				// touching a living enemy. Otherwise its age is held at 60 like the switch bomb,
				// so it keeps falling at 10 pixels per frame.
				if (BombWallOut(bomb, true))
				{
					bomb.Pattern = 0;
					bomb.Explosion();
					return;
				}
				else if (Top.scene.MapObjectLayer.Player.Rect.IntersectsWith(GetHitTestRect(bomb.Rect)))
				{
					if (bomb.IsEnemyCreator)
					{
						bomb.Pattern = 0;
						bomb.Explosion();
						return;
					}
				}
				
				if(BombAndEnemyHitCheck(bomb))
				{
					bomb.Pattern = 0;
					bomb.Explosion();
				}
				else
				{
					
					if (bomb.Pattern > 60) bomb.Pattern = 60;
				}
			}

			//バズーカの特殊動作
			private void ArsenalBazookaAction(AttackObjectState.Bomb bomb)
			{
				// Flies straight at 4 pixels per frame without falling and explodes on a wall or a
				// living enemy.
				BombHorizonMove(bomb, 4);
				BombMapEndOut(bomb);
				if (BombWallOut(bomb, true))
				{
					bomb.Pattern = 0;
					bomb.Explosion();
				}
				else if (BombAndEnemyHitCheck(bomb))
				{
					bomb.Pattern = 0;
					bomb.Explosion();
				}
			}

			// 爆弾と敵の矩形当たり判定を行います。爆弾の削除はしないので、このメソッドを実行した後
			// 爆弾削除を実行する物を呼ぶ必要があります。
			private bool BombAndEnemyHitCheck(AttackObjectState.Bomb bomb)
			{
				// Uses full rectangles for both and ignores dead enemies.
				var enemyAry = Top.scene.MapObjectLayer.Enemies;

				for (int i = 0; i < enemyAry.Count; i++)
				{
					var enemy = enemyAry[i];

					if (!enemy.IsDead && enemy.Rect.IntersectsWith(bomb.Rect))
					{
						return true;
					}
				}
				return false;
			}

			//爆弾の落下アクション。
			private void BombDrop(AttackObjectState.Bomb bomb)
			{
				//爆弾が下に。
				int nBombDropY = (bomb.Pattern - 20) / 4;

				// Vertical speed is (Pattern - 20) / 4 with integer division, so the bomb is
				// thrown up and then falls. Example: age 1 gives -4, age 16 gives -1, ages 17 to
				// 23 give 0, age 24 gives 1 and age 60 gives 10. The 2-pixel horizontal drift
				// stops once a wall push-out has set IsDropOnly.
				if (!bomb.IsDropOnly)
				{
					//方向を向いてその方向に水平移動。
					BombHorizonMove(bomb, 2);
				}
				
				//爆弾が下に。
				bomb.Y += nBombDropY;
			}

			//爆弾の水平移動アクション。
			private void BombHorizonMove(AttackObjectState.Bomb bomb , int moveNum)
			{
				// Moves by moveNum along the bomb's direction; other directions leave X unchanged.
				switch (bomb.Direction)
				{
					case Sprite.SpriteDirection.Left:
						bomb.X -= moveNum;
						break;

					case Sprite.SpriteDirection.Right:
						bomb.X += moveNum;
						break;
				}
			}

			//爆弾の爆風と敵との判定を実行します。
			private void EnemyAndExplosionHit(AttackObjectState.Bomb bomb)
			{
				var top = Top;
				var enemyAry = top.scene.MapObjectLayer.Enemies;

				for (int i = 0; i < enemyAry.Count; i++)
				{
					var enemy = enemyAry[i];

					if (!enemy.IsDead)
					{
						// An enemy in damage immunity or already dead is not hit, and each hit
						// costs 3 Vitality. The Demon is only hurt while its Pattern is nonzero. A
						// blast lasts 15 frames and a hit grants 20 frames of immunity, so one
						// blast hits an enemy at most once.
						if (CharaAndExplosionHit(bomb, enemy))
						{
							//魔王以外だったら。
							if (enemy.EnemyID != EnemyData.List.BossDemon)
							{
								top.charaAction.EnemySetDamage(enemy, 3);
							}
							else
							{
								//０のパターン値でなければ。
								if (enemy.Pattern != 0)
								{
									top.charaAction.EnemySetDamage(enemy, 3);
								}
							}
						}
						// This test sits inside the living-enemy branch, so only an enemy killed
						// by this blast is counted.
						if (enemy.IsDead)
						{
							//ミッション判定用。
							PlayData.Instance.DefeatEnemyInBombTotal += 1;

							enemy.EnemyDeadTimeAction(); //敵が死んでから消えるまでのディレイをつける


							//種類によっては、倒した時に何か一緒に死ぬ物もある。
							//倒した時に動作。
							//↑倒されてもディレイの間の矩形がそのまま動かないので、このようにしています。
							if (bomb.DataID == 1)
							{
								//爆弾を持ってたら。
								if (enemy.HasBomb != null)
								{
									// For a bomb with DataID 1, the killed enemy and any bomb it
									// holds are removed at once instead of being left to
									// EnemyLoop's dead branch.
									Top.scene.MapObjectLayer.Bomb.Remove(enemy.HasBomb);
									enemy.HasBomb = null;
								}

								enemyAry.Remove(enemy);
							}
						}
					}
				}
			}

			//爆弾の爆風とプレイヤーの判定を実行します。
			private void PlayerAndExplosionHit(AttackObjectState.Bomb bomb)
			{
				var top = Top;
				var player = top.scene.MapObjectLayer.Player;

				if (CharaAndExplosionHit(bomb, player))
				{
					top.charaAction.PlayerSetDamage(player);
				}
			}

			//爆弾の判定とキャラの判定をorする。
			private bool CharaAndExplosionHit(AttackObjectState.Bomb bomb, MapObjectState.Chara chara)
			{
				// The character rectangle is shrunk by 2 pixels, and characters in damage immunity
				// or already dead are not hit.
				Rect charaHitRect = GetHitTestRect(chara.Rect);

				//ダメージを受け付ける状態だったら。
				if (chara.DamageTime == 0 && !chara.IsDead)
				{
					if (bomb.IsExplosion && bomb.Rect.IntersectsWith(charaHitRect))
					{
						return true;
					}
				}
				return false;
			}

			//爆弾を削除するメソッド
			internal void BombDelete(AttackObjectState.Bomb bomb)
			{
				// List.Remove leaves the list unchanged when the bomb is already gone, as happens
				// when BombMapEndOut deleted it earlier in the frame.
				Top.scene.MapObjectLayer.Bomb.Remove(bomb);
			}
		}
	}
}
