/*
 * Tracks one spirit's level and experience: setStatus sets the threshold from the level, and
 * powerUp adds experience against it.
 */
using UnityEngine;

public class SpiritBase {
    public string seireiID;
    public string name;
    public int level;
    public int exp;
    public string skillName;
    public string skillDescription;
    public bool combatSkill;

    /// <summary>
    /// Stays 10 until setStatus runs, and powerUp compares against whatever value is current.
    /// </summary>
    public int maxExp = 10;

    public void setStatus() {
        // Level 2 gives 10000, and level 0 gives 0, so any powerUp levels up.
        this.maxExp = this.level * 5000;
    }

    public int powerUp(int exp) {
        int upLevel = -1;

        // At most one level per call: the overflow is returned, not kept, and exp restarts at 0.
        // E.g. exp 9000 of 10000 plus 3000 returns 2000; reaching the threshold exactly returns 0,
        // and no level-up returns -1.
        if(this.exp + exp >= maxExp) {
            //差分を退避
            upLevel = (this.exp + exp) - this.maxExp;

            //レベルアップ
            this.exp = 0;
            this.level++;
            this.setStatus();

            return upLevel;
        }

        //経験値加算
        this.exp += exp;

        //レベルアップ情報
        return upLevel;
    }
}
