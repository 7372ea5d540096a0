/*
 * Sample class carrying both class attributes, with int, decimal and double properties in plain
 * and nullable forms, a string and a List<string>; GenerateSQL reports on it.
 */
using System.Collections.Generic;


namespace Calvirix.Hipaa.App.HipaaDataDb
{
	[RdbTable("TestTable")]
    [RdbFK("FkTable")]
    public class test1
    {
        public int Age { get; set; } 

        public int? NullableInt { get; set; } 

        public string string1 { get; set; } 

        public decimal Quantity { get; set; }

        public decimal? Amount { get; set; }
  
        public double Percent { get; set; }

        public double? NullableDouble { get; set; }

        public List<string> Codes { get; set; } 

    }

}
