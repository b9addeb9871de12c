/*
 * A read-only pair of a money amount and an optional unlockable; every constructor ends in one of
 * the two-argument forms. Float amounts are truncated toward zero by the int cast, so 2.9 becomes
 * 2 and -2.9 becomes -2. Copy builds a new Reward that shares the same unlockable reference.
 */
using UnityEngine;

[System.Serializable]
public class Reward  {

    public Reward(UnlockableInCollection unlockable) : this(0, unlockable)
    {
    }

    public Reward(int money) : this(money, null)
    {
    }

    public Reward(float money) : this((int)money, null)
    {
    }

    public Reward(float money, UnlockableInCollection unlockable)
    {
        this.money = (int)money;
        this.unlockable = unlockable;
    }

    public Reward(int money, UnlockableInCollection unlockable)
    {
        this.money = money;
        this.unlockable = unlockable;
    }
    public int money { get; private set; }
    public UnlockableInCollection unlockable { get; private set; }

    public Reward Copy()
    {
        return new Reward(money, unlockable);
    }

    public override string ToString()
    {
        return "Reward:\n{ \"money\":" + money + ",\"unlockable\":" + ((unlockable == null) ? "\"none\"" : unlockable.unlockableUniqueId) + " }";
    }


}
