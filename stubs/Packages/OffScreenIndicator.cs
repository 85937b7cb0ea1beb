// Stand-in for the off-screen indicator package: keeps the list of tracked targets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Ralnetia
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public readonly List<Transform> targets = new List<Transform>();

        public void AddIndicator(Transform target, int indicatorID)
        {
            targets.Add(target);
        }

        public void RemoveIndicator(Transform target)
        {
            targets.Remove(target);
        }
    }

    public class Indicator : MonoBehaviour
    {
    }
}
