/*
 * Stores level and experience for each owned spirit ID. It builds SpiritBase objects by combining
 * those values with name and skill fields from SpiritDataMaster.SearchSpirit, either for one ID or
 * for every saved ID. LevelUp only adds experience; the level stays unchanged.
 */
using UnityEngine;

// 所持している精霊のセーブデータ

public class LocalSaveSpirit  {


        public System.Collections.Generic.Dictionary<string, SpiritStatus> SpiritStatusList = new System.Collections.Generic.Dictionary<string, SpiritStatus>();

        public class SpiritStatus
        {
            public int SpiritLevel;

            public int SpiritExp;

            public SpiritStatus(int lv, int exp)
            {
                this.SpiritLevel = lv;
                this.SpiritExp = exp;
            }
        }

        /// <summary>
        /// 指定したIDに対応するSpiritBaseクラスの精霊情報を取得する
        /// </summary>
        /// <param name="id">対象の"ID"</param>
        /// <returns>存在すればその情報を返す、なければnullを返す</returns>
        public SpiritBase GetSpiritBase(string id)
        {
            SpiritBase spirit = null;

            // The explicit null check is needed because ContainsKey(null) throws.
            if (id == null)
            {
                spirit = null;

            }
            else if (SpiritStatusList.ContainsKey(id))
            {
                spirit = ConvertSpiritBase(id);
                
            }

            return spirit;
        }


        /// <summary>
        /// SpiritBase型の精霊配列を返す
        /// </summary>
        public SpiritBase[] GetSpiritBaseList()
        {
            int count = SpiritStatusList.Count;
            SpiritBase[] spirits = new SpiritBase[count];
            
            int i = 0;
            foreach (var pair in SpiritStatusList)
            {
                // The array holds one entry per saved ID, in the dictionary's enumeration order.
                spirits[i++] = ConvertSpiritBase(pair.Key);
            }

            return spirits;
        }


        /// <summary>
        /// LocalSaveSpiritをSpiritBaseに変換する
        /// </summary>
        /// <param name="id">変換するSpiritのID</param>
        private SpiritBase ConvertSpiritBase(string id)
        {

                // The indexer throws KeyNotFoundException for an unsaved ID; both callers pass
                // only IDs present in the dictionary.
                SpiritStatus LS_spiritS = SpiritStatusList[id];

                SpiritBase spiritBase = new SpiritBase();
                
                spiritBase.seireiID = id;
                spiritBase.level = LS_spiritS.SpiritLevel;
                spiritBase.exp = LS_spiritS.SpiritExp;

            //戦闘スキルを付与する
                SpiritData spiritJson = SpiritDataMaster.SearchSpirit(id);

                spiritBase.combatSkill = spiritJson.combatSkill;
                spiritBase.name = spiritJson.spiritName;
                spiritBase.skillName = spiritJson.skillName;
                spiritBase.skillDescription = spiritJson.skillDescription;

                return spiritBase;
            
        }

        /// <summary>
        /// 対象の精霊の経験値を加算する
        /// </summary>
        /// <param name="id">精霊のID</param>
        /// <param name="exp">加算する経験値</param>
        public void LevelUp(string id, int exp)
        {
            LocalSaveSpirit.SpiritStatus LS_SpiritS = null;

            foreach(var pair in SpiritStatusList)
            {
                if (id == pair.Key)
                {
                    LS_SpiritS = pair.Value;
                    break;
                }
            }

            if (LS_SpiritS == null) return;


            // Only experience increases; SpiritLevel is left as it was.
            LS_SpiritS.SpiritExp += exp;

        }

        // 静的メソッド
        public static Sprite GetSpiritIcon(string id)
        {
            // Loads from Resources at Common/Image/Spirit/<id>/icon.
            return Resources.Load<Sprite>("Common/Image/Spirit/" + id + "/icon");
        }
}
