using UnityEngine;
using UnityEngine.Networking;

public class Snappable : GridElement
{

    public void SnapToGrid()
    {
        currentPos = transform.position;
        // Each axis is divided by the cell size, truncated toward zero, then multiplied back; with
        // a cell of 2, x 5.3 gives 4 and x -1.5 gives 0.
        transform.position = new Vector3((int)(currentPos.x * CaseScaleInv.x) * (int)CaseScale.x,
                                         (int)(currentPos.y * CaseScaleInv.y) * (int)CaseScale.y,
                                         (int)(currentPos.z * CaseScaleInv.z) * (int)CaseScale.z);
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {

        bool da = false;
        // This script adds no state of its own, so dirtiness comes only from the base class.
        bool isdirtys = base.OnSerialize(writer, forceAll);
        return da || isdirtys;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
