/*
 * Keeps one unlock flag per equipment ID and works out new unlocks from the counters in PlayData.
 * A single shared instance is reset to the starting set, saved and loaded as one text line per
 * flag, and refreshed by Updata. Updata only ever sets flags to true, so an item stays unlocked
 * until Reset. Other scenes read the flags through GetData, using EquipData.List IDs directly as
 * array indices.
 */
using System.IO;
using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
    /// <summary>
    /// 実績データを表現した構造です。
    /// </summary>
    internal sealed class AchievementData
    {
        /// <summary>
        /// AchievementDataの既定のインスタンスを取得します。
        /// </summary>
        internal static readonly AchievementData Instance = new AchievementData();
        /// <summary>
        /// IDs of the starting equipment: Reset unlocks these three entries and locks every other
        /// one.
        /// </summary>
        private const int normalWeapon = 0;
        private const int normalShot = 10;
        private const int normalBomb = 18;
        /// <summary>
        /// Indexed by equipment ID, so its length follows EquipData.Count and every ID passed to
        /// GetData or the update helpers must be below it.
        /// </summary>
        private readonly bool[] data = new bool[EquipData.Count];

        #region method

        private AchievementData()
        {
            // Without this call every flag would start false, including the starting equipment.
            this.Reset();
        }

        /// <summary>
        /// 実績データを初期値に戻します。
        /// </summary>
        internal void Reset()
        {
            bool[] array = this.data;
            for (int index = 0; index < array.Length; ++index)
            {
                bool unlocked;
                switch (index)
                {
                    case normalWeapon:
                    case normalShot:
                    case normalBomb:
                        unlocked = true;
                        break;
                    default:
                        unlocked = false;
                        break;
                }
                array[index] = unlocked;
            }
        }

        /// <summary>
        /// ゲームデータをロードします。
        /// </summary>
        /// <param name="sr">セーブデータの読み込みストリーム</param>
        internal void Load(StreamReader sr)
        {
            // Reads exactly one line per flag, in the same order Save writes them. bool.Parse
            // throws on text other than True or False, and a stream that ends early gives null,
            // which bool.Parse also rejects.
            for (int i = 0; i < this.data.Length; i++)
                this.data[i] = bool.Parse(sr.ReadLine());

            // Applies the unlock rules to PlayData.Instance's current counters, so any flag they
            // satisfy becomes true even if the saved line said False.
            this.Updata();
        }

        /// <summary>
        /// ゲームデータをセーブします。
        /// </summary>
        /// <param name="sw">セーブデータの書き込みストリーム</param>
        internal void Save(StreamWriter sw)
        {
            // StreamWriter writes a bool as True or False, which is the text Load parses back.
            for (int i = 0; i < this.data.Length; i++)
                sw.WriteLine(this.data[i]);
        }

        #endregion

        #region updata method

        /// <summary>
        /// 実績の解放条件を満たしていれば、解放します。
        /// </summary>
        internal void Updata()
        {
            // Each helper only raises flags, so calling Updata again is harmless and the order of
            // these three calls does not change the result.
            this.UpdataWeapon();
            this.UpdataShot();
            this.UpdataBomb();
        }

        private void UpdataWeapon()
        {
            // Every threshold uses a strict greater-than, so the number is one less than the count
            // needed: 00 unlocks after the first stage clear, 09 after ten and 99 after one
            // hundred.
            this.UpdataStageClear(EquipData.List.Sword, 00);
            this.UpdataStageClear(EquipData.List.LongSword, 09);
            this.UpdataStageClear(EquipData.List.SpinCutter, 19);
            this.UpdataStageClear(EquipData.List.BarrierSword, 49);
            this.UpdataStageClear(EquipData.List.SlashKnife, 99);
            this.UpdataDefeatEnemiesTotal(EquipData.List.HolySword, EnemyData.List.Zombie, 49);
            this.UpdataDefeatEnemiesTotal(EquipData.List.FireSword, EnemyData.List.MetalGuardian, 49);
            this.UpdataDefeatEnemiesTotal(EquipData.List.Hammer, EnemyData.List.LadyKnight, 49);
            // A threshold of 00 means a single recorded defeat of this enemy is enough.
            this.UpdataDefeatEnemiesTotal(EquipData.List.DragonSlayer, EnemyData.List.BossDemon, 00);
        }

        private void UpdataShot()
        {
            PlayData playData = PlayData.Instance;

            if (playData.DefeatEnemyInShotTotal > 9) data[EquipData.List.Boomerang] = true;
            if (playData.DefeatEnemyInBoomerang > 9) data[EquipData.List.MetalBoomerang] = true;
            if (playData.DefeatEnemyInShotTotal > 49) data[EquipData.List.DoubleShot] = true;
            if (playData.DefeatEnemyInDoubleShot > 9) data[EquipData.List.TripleShot] = true;
            // Unlocked when the stage-clear usage counters show shot use but no weapon or bomb
            // use; Nitro below uses the same three counters with bombs in the shot's place.
            if (playData.StageClearInUseWeaponCount == 0 && playData.StageClearInUseShotCount > 0
                && playData.StageClearInUseBombCount == 0) data[EquipData.List.CrossShot] = true;
            if (playData.DefeatEnemyInMetalBoomerang > 9) data[EquipData.List.KillerVoice] = true;
            this.UpdataDefeatEnemiesTotal(EquipData.List.LaserBeam, EnemyData.List.NeedleRat, 49);
        }

        private void UpdataBomb()
        {
            PlayData playData = PlayData.Instance;

            // Strictly greater than 49, so this needs 50 bomb kills, like the one-less
            // thresholds used elsewhere.
            if (playData.DefeatEnemyInBombTotal > 49) data[EquipData.List.SwitchBomb] = true;
            if (playData.StageClearBombLimitZero == true) data[EquipData.List.MiniBomb] = true;
            if (playData.StageClearInUseWeaponCount == 0 && playData.StageClearInUseShotCount == 0
                && playData.StageClearInUseBombCount > 0) data[EquipData.List.Nitro] = true;
            this.UpdataDefeatBombTotal(EquipData.List.BlackHole, 99);
            // 998 with the strict comparison means 999 bomb kills are needed.
            this.UpdataDefeatBombTotal(EquipData.List.ArsenalBazooka, 998);
        }

        private void UpdataDefeatBombTotal(int index, int defeatCount)
        {
            if (PlayData.Instance.DefeatEnemyInBombTotal > defeatCount)
                this.data[index] = true;
        }

        private void UpdataStageClear(int index, int clearCount)
        {
            if (PlayData.Instance.StageClearCount > clearCount)
                this.data[index] = true;
        }

        private void UpdataDefeatEnemiesTotal(int index, int enemyNum, int defeatCount)
        {
            if (PlayData.Instance.GetDefeatEnemiesTotal(enemyNum) > defeatCount)
                this.data[index] = true;
        }

        #endregion

        /// <summary>
        /// 指定したIDの実績データを入手します。
        /// </summary>
        /// <param name="index">対象の実績ID</param>
        internal bool GetData(int index)
        {
            // Has no bounds check of its own, so an ID outside the array throws
            // IndexOutOfRangeException.
            return this.data[index];
        }
    }
}
