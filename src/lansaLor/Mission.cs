/*
 * Serializable mission data holding a name, a description and its levels. GameplayController uses
 * the Levels length of mission 0 as the cap on unlocked levels.
 */
using System;
using UnityEngine;

namespace lansaLor
{
    [Serializable]
    public class Mission
    {
        public string name;
        public string description;
        public Level[] Levels;

        public string getName()
        {
            return name;
        }

        public string getDescription()
        {
            return description;
        }
    }
}
