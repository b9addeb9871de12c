/*
 * A targeted ability that spawns a bomb at the player, tweens it over 0.25 s to the aimed grid
 * cell and detonates it on arrival.
 */
using UnityEngine;

public class SA_ThrowBomb : TargetAbility
{

    public GameObject m_BombGameObject;

    public override void ValidateTargetAbility(int x, int y, int z)
    {
        DisableAimingMode();
        Debug.LogError("TRHWOING");
        Debug.LogError("THROWING BOMB AT " + x + " " + y + " " + z);

        GameObject bombGO = Instantiate<GameObject>(m_BombGameObject, PlayerControl.Instance.transform.position, Quaternion.identity);

        Vector3 destination = GridElement.GetRealWorldPositionFromGridCase(x, y, z);
        // The height comes from MapManager's value for that cell rather than from the grid
        // conversion.
        destination.y = MapManager.Instance.GetCaseHeight(x, y, z);

        LeanTween.move(bombGO, destination, 0.25f).setOnComplete((t) =>
        {
            Debug.LogError("BOOM");
            bombGO.GetComponent<Bomb>().Detonate();
        });
    }
}
