/*
 * Shows the player's stored statistics as a scrollable list of text lines, clipped to a square
 * window, and returns to stage select on cancel. The list is built once in the constructor from
 * PlayData.Instance, so later changes are not seen while the scene is open. Each Updata call
 * scrolls one step while up or down is held and then checks the cancel key. Draw paints the base
 * scene first and then the visible lines.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
	internal sealed class PlayDataViewScene : SelectSceneBase
	{
		//--------------------
		//  スライド描画情報
		//--------------------
		const int slideMenuNumMin = 0;//スライドの最小値
		/// <summary>
		/// At three pixels per step, 270 steps let the list move up by 810 pixels in all.
		/// </summary>
		const int slideMenuNumMax = 270;//スライドの最大値
		int slideMenuNum;//スライドメニューの移動数
		int SlideMenuNum
		{
			get{ return slideMenuNum; }
			set
			{
				if( value < slideMenuNumMin ) { value = slideMenuNumMin; }
				else if( value > slideMenuNumMax ) { value = slideMenuNumMax; }
				slideMenuNum = value;
			}
		}

		//--------------------
		//  画面情報
		//--------------------
		List<TextWriter> dataList;//データを格納しているリスト
		RectangleGeometry dataListClip;//シーンのクリッピング



		//--------------------
		//  外部呼出メソッド
		//--------------------
		internal PlayDataViewScene() : base( PlayDataViewNum )
		{
			// The clip spans y from 40 to 440, and DrawDataList also uses this range to skip lines
			// outside it.
			dataListClip = new RectangleGeometry( new Rect( 40, 40, 400, 400 ) );
			dataList = CreateDataList();
		}


		//--------------------
		//  処理メソッド
		//--------------------
		TextWriter CreateDataText( string text, int dy )
		{
			TextWriter t = new TextWriter();
			t.FontSize = 15;
			t.Brush = Brushes.White;
			t.Location = new Point( 60, dy );
			t.Text = text;
			return t;
		}

		List<TextWriter> CreateDataList()
		{
			List<TextWriter> dl = new List<TextWriter>();
			PlayData d = PlayData.Instance;

			//プレイデータをリストに詰める
			dl.Add( CreateDataText( "ステージクリア数　  " + d.StageClearCount, 60 ) );
			dl.Add( CreateDataText( "　　倒した敵の数　  " + d.DefeatEnemyTotal, 90 ) );
			dl.Add( CreateDataText( "飛び道具で倒した数  " + d.DefeatEnemyInShotTotal, 120 ) );
			dl.Add( CreateDataText( "　爆弾で倒した数　  " + d.DefeatEnemyInBombTotal, 150 ) );
			dl.Add( CreateDataText( "敵の撃破数（左が倒した数、右が敵の名前）", 180 ) );
			for( int i=0; i<EnemyData.Count; ++i )
			{
				int num = d.GetDefeatEnemiesTotal( i );
				string s = null;
				// Pads the count to three digits: 7 becomes "007" and 42 becomes "042", while 123
				// stays as it is.
				if( num > 99 ) s = num.ToString();
				else if( num > 9 ) s = "0" + num.ToString();
				else s = "00" + num.ToString();
				s = s + " " + EnemyData.Array[i].Name;
				// Enemy rows start below the heading at y 210 and step down 30 pixels each, so the
				// eighth enemy (i = 7) sits at 420.
				dl.Add( CreateDataText( s, 210 + i * 30 ) );
			}

			return dl;
		}



		internal override void Draw( DrawingContext dc )
		{
			base.Draw( dc );
			DrawDataList( dc );
		}

		//画面情報を描画するメソッド
		void DrawDataList( DrawingContext dc )
		{
			RectangleGeometry clip = dataListClip;
			Rect clipRect = clip.Rect;
			List<TextWriter> dl = dataList;

			dc.PushClip( clip );
			for( int i=0; i<dl.Count; ++i )
			{
				TextWriter d = dl[i];
				double y = d.Location.Y;
				
				//クリッピング処理
				if( !( 
					( clipRect.Y >= y ) ||
					( clipRect.Bottom <= y )
					) )
				{
					d.Draw( dc, new Point() );
				}
			}
			dc.Pop();
		}


		internal override void Updata()
		{
			CheckMenuSlide();
			NextMenu();
		}

		void CheckMenuSlide()
		{
			//下方向を押されていて、かつ下端に来ていないなら
			if( ( CheckKeyPress( UseKey.DownKey ) != KeyPressState.NoPress ) &&
				( SlideMenuNum < slideMenuNumMax ) )
			{
				SlideMenuNum++;
				MenuSlide( -3 );
			}

			//上方向を押されていて、かつ上端に来ていないなら
			else if( ( CheckKeyPress( UseKey.UpKey ) != KeyPressState.NoPress ) &&
					 ( SlideMenuNum > slideMenuNumMin ) )
			{
				SlideMenuNum--;
				MenuSlide( 3 );
			}
		}


		//dy分メニューをスライド
		void MenuSlide( int dy )
		{
			for( int i=0; i<dataList.Count; ++i )
			{
				dataList[i].Location.Y += dy;
			}
		}


		//もどるキーが押されたら
		void NextMenu()
		{
			// Only OkayPress counts here, whereas scrolling reacts to any key state other than
			// NoPress.
			if( CheckKeyPress( UseKey.CancelKey ) == KeyPressState.OkayPress )
			{ Display.Scene = new StageSelectScene(); }
		}
	}
}
