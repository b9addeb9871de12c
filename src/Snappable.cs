using UnityEngine;
using UnityEngine.Networking;

public class Snappable : GridElement
{

    public void SnapToGrid()
    {
        currentPos = transform.position;
        // Each axis is divided by the cell size, rounded to the nearest cell as CurrentGridCase is,
        // then multiplied back; with a cell of 9, x 5 gives 9 and x -5 gives -9.
        transform.position = new Vector3(Mathf.RoundToInt(currentPos.x * CaseScaleInv.x) * (int)CaseScale.x,
                                         Mathf.RoundToInt(currentPos.y * CaseScaleInv.y) * (int)CaseScale.y,
                                         Mathf.RoundToInt(currentPos.z * CaseScaleInv.z) * (int)CaseScale.z);
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {

        bool modified = false;
        // This script adds no state of its own, so dirtiness comes only from the base class.
        bool baseModified = base.OnSerialize(writer, forceAll);
        return modified || baseModified;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
