/*
 * Models attack objects (player shots, enemy shots and bombs) as a thin layer over a Sprite that
 * holds their position, direction, bounds and image. The base constructor is private, so only the
 * nested Shot and Bomb classes can derive from it, and each assigns Sprite in its own constructor
 * before any position member is read. Static factories and the Bomb constructor map an equipment
 * or enemy number to a bitmap resource. A bomb can later be turned once into an explosion, which
 * swaps its sprite in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
	internal abstract class AttackObjectState
	{
		internal int Pattern;

		//--------------------
		//  プロパティ
		//--------------------
		internal Sprite Sprite { get; private set; }

		internal int SpriteNum{ get{ return Sprite.ResourceNum; } }

		protected internal int DataID { get; protected set; }//このIDは装備の種類のIDです

		internal virtual Sprite.SpriteDirection Direction //攻撃オブジェクトの方向を取得・設定
		{
			get{ return Sprite.Direction; }
			set{ Sprite.Direction = value; }
		}

		internal Point Point//オブジェクトの位置を取得・設定
		{
			get	{ return Sprite.Location; }
			set{ Sprite.Location = value; }
		}

		internal Rect Rect
		{
			get{ return Sprite.Rect; }
		}
		
		internal double X
		{
			get	{ return Point.X; }
			// Point is a struct returned by value, so changing one coordinate means building a new
			// location and assigning the whole of it back to the sprite.
			set{ Point = new Point( value, Y ); }
		}

		internal double Y
		{
			get	{ return Point.Y; }
			set{ Point = new Point( X, value ); }
		}



		//--------------------
		//  関数
		//--------------------
		internal void Draw( DrawingContext dc, Point offset )
		{
			Sprite.Draw( dc, offset );
		}



		//--------------------
		//  コンストラクタ
		//--------------------
		AttackObjectState( int id )
		{
			DataID = id;
		}



		//------------------------------------------
		//  内部クラス：飛び道具状態（ショット）
		//------------------------------------------
		internal sealed class Shot : AttackObjectState
		{
			internal int No;//ショットの所属番号


			//--------------------
			//  コンストラクタ
			//--------------------
			Shot( int id ) : base( id )
			{
				Sprite = new Sprite( id );
			}

			Shot( int id, ReadOnlyCollection<int> ary ) : base( id )
			{
				Sprite = new Sprite( ary[id] );
			}


			//--------------------
			//  関数
			//--------------------
			internal static Shot CreatePlayerShot( MapObjectState.Player player, int no )
			{
				var ary = BitmapResource.List.PlayerShots;
				// The shot equipment ID becomes a zero-based index into the player shot images by
				// subtracting the first shot ID, so a ShotID equal to EquipData.Shot[0] selects
				// PlayerShots[0].
				Shot s = new Shot( player.ShotID - EquipData.Shot[0], ary );
				s.No = no;
				return s;
			}

			internal static Shot CreateEnemyShot( int no )
			{
				var ary = BitmapResource.List.EnemyShots;
				// This uses the single-argument constructor, so DataID holds the resource number
				// taken from EnemyShots rather than an equipment ID.
				return new Shot( ary[no] );
			}
		}




		//------------------------------------------
		//  内部クラス：爆弾状態
		//------------------------------------------
		internal sealed class Bomb : AttackObjectState
		{
			internal bool IsDropOnly;

			Sprite.SpriteDirection direction;
			/// <summary>
			/// Only the Arsenal Bazooka turns its sprite; other bombs keep their drawn direction
			/// and just record the value here.
			/// </summary>
			internal override Sprite.SpriteDirection Direction
			{
				get{ return direction; }
				set
				{
					if( DataID == EquipData.List.ArsenalBazooka ) { base.Direction = value; }
					direction = value;
				}
			}

			internal bool IsStop;

			internal bool IsExplosion { get; private set; }
			internal bool IsEnemyCreator;


			//--------------------
			//  コンストラクタ
			//--------------------
			internal Bomb( int id )
				: base( id )
			{
				ReadOnlyCollection<int> ary = BitmapResource.List.Bombs;
				Sprite = new Sprite( ary[id - EquipData.Bomb[0]] );
			}


			//--------------------
			//  関数
			//--------------------
			internal void Explosion()
			{
				// A second call throws, so callers must check IsExplosion before triggering it.
				if( IsExplosion == false )
				{
					ChangeExplosion();
					IsExplosion = true;
				}
				else throw new InvalidOperationException( "Explosion関数が二度呼び出されました" );
			}

			void ChangeExplosion()
			{
				// The sprite moves 20 up and left, so a bomb at (100, 100) explodes at (80, 80).
				// DataID is reused as the explosion index, 1 for the black hole and 0 otherwise,
				// so it no longer holds the equipment ID afterwards.
				Point p = Point;
				p.X -= 20;
				p.Y -= 20;
				if( DataID == EquipData.List.BlackHole ) { DataID = 1; }
				else { DataID = 0; }
				Sprite = new Sprite( BitmapResource.List.Explosions[DataID] );
				Sprite.Location = p;
			}


		}
	}
}
