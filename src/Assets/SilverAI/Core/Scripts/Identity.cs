/*
 * Holds plain inspector data describing a character: name, biography, class, age, race, gender and
 * free-form extra strings, with no behavior.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/AI Core Modules/AI Identity")]
    public class Identity : SilverBase
    {
        public string[] otherInfo;
        public string charName = "Unnamed AI";
        public string biography = "This character's past is shrouded in mystery...";
        
        public string charClass = "Assault";
        public int age = 35;
        public string race = "Human";
        public string gender = "Male";
    }
}
