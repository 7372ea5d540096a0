/*
 * Declares three attributes: RdbTable and RdbFK store a name on a class or struct, and RdbSize
 * stores a nullable flag plus a minimum and maximum on a property.
 */
using System;


namespace Calvirix.Hipaa.App.HipaaDataDb
{
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct)]
    public class RdbTable:Attribute
    {
        /// <summary>
        /// The name is kept in a private field with no accessor, so isRdbTable can only test
        /// whether the attribute is present.
        /// </summary>
        private string name;
        public RdbTable(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class RdbFK : Attribute
    {
        private string name;
        public RdbFK(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Property )]
    public class RdbSize : Attribute
    {
        public bool Nullable{ get; set; }

        public int Min{ get; set; }  
        
        public int Max{ get; set; }

        public RdbSize(bool nullable, int min, int max)
        {
            this.Nullable = nullable;
            this.Min = min;
            this.Max = max;
        }
    }

}
