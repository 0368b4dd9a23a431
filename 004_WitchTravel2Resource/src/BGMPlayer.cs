/*
 * Plays looping background music through one shared MediaPlayer owned by the single Instance. Play
 * turns a track number into a path through ResourceLoader. It reopens the player only when that
 * path differs from the last one requested. The MediaEnded handler set up in the constructor
 * rewinds to zero and plays again, so a track that is started loops.
 */
using System;
using System.Windows.Media;


namespace WitchTravel2.Resource
{
    public sealed class BGMPlayer
    {
        public static class BGMList
        {
            public const int Opening = 0;
            public const int Title = 1;
            public const int Ending = 2;
            public const int StageSelect = 3;

            public const int GameOver = 4;
            public const int StageClear = 5;
            public const int BossBattle = 6;

            public const int Plain = 7;
            public const int Cave = 8;
            public const int Forest = 9;
            public const int Factory = 10;
            public const int StreetAtNight = 11;
            public const int AlienWorld = 12;
            public const int Snowfield = 13;
        }

        //型名:const int
        //種類:フィールド定数
        //説明:BGMの数
        private const int count = 14;

        //型名:string
        //種類:フィールド
        //説明:再生中の曲のパス
        private string path;

        //型名:void
        //種類:メソッド
        //説明:指定した番号のBGMを再生
        //メソッド引数:int
        //メソッド引数説明:BGMの番号
        //メソッド返却値:無し
        //メソッド返却値説明:無し
        //メソッド機能:指定した番号のBGMを再生する
        public void Play(int bgmNum)
        {
            // Accepted numbers run from 0 to 13, the fourteen values defined in BGMList; any other
            // number throws ArgumentException.
            if (bgmNum >= 0 && bgmNum < BGMPlayer.count)
            {
                string path = ResourceLoader.GetBGMPath(bgmNum);
                // Asking for the track already recorded does nothing, so repeated calls with the
                // same number do not restart the song.
                if (this.path != path)
                {
                    if (WitchTravel2.Config.ConfigData.Instance.IsSoundPlay)
                    {
                        this.bgmPlayer.Open(new Uri(path, UriKind.Relative));
                        this.bgmPlayer.Play();
                    }
                    // The path is recorded even when sound is off, so a later call with the same
                    // number is still treated as a repeat and opens nothing.
                    this.path = path;
                }
            }
            else
            {
                throw new ArgumentException(bgmNum + "番のBGMはありません");
            }
        }

        //型名:MediaPlayer
        //種類:フィールド
        //説明:BGM再生担当
        MediaPlayer bgmPlayer = new MediaPlayer();
        private BGMPlayer()
        {
            this.bgmPlayer.MediaEnded += delegate
            {
                this.bgmPlayer.Position = new TimeSpan(0);
                this.bgmPlayer.Play();
            };
        }

        public static readonly BGMPlayer Instance = new BGMPlayer();
    }
}
