/*
 * Builds four fixed line tables as static fields. Each one is a LinesArtifact whose NumberOfLines
 * is set next to a list of SingleLineArtifact entries made by the SLA helpers. Every entry gets a
 * line number, a definition string and a right-to-left flag that all four tables leave false.
 * Definition strings are groups of five 0/1 characters split by '|', three groups in the
 * Three_By_Five tables and four in the Four_By_Five tables. The fields are built once by the
 * static initializer, and every caller shares the same instances.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts
{

    /// <summary>
    /// Static holder class for default lines - *not* inheriting from *Classic Lines
    /// </summary>
    public static class DefaultLineArtifacts
    {

        /// <summary>
        /// Twenty-five entries numbered 1 to 25 in list order. NumberOfLines is typed in separately
        /// and nothing here ties it to Lines.Count, so adding or removing an entry means changing
        /// both. Entries often come in pairs whose groups appear in reverse order, such as 4
        /// "10001|01010|00100" and 5 "00100|01010|10001". The field is readonly, but that only
        /// fixes the reference: the LinesArtifact and its list stay mutable, and a change made
        /// through this field is seen by every user of it.
        /// </summary>
        public static readonly LinesArtifact Three_By_Five_25_Line = new LinesArtifact
        {
            NumberOfLines = 25,
            Lines = new List<SingleLineArtifact>
            {
                SLA(1,  "00000|11111|00000",false),
                SLA(2,  "11111|00000|00000",false),
                SLA(3,  "00000|00000|11111",false),
                SLA(4,  "10001|01010|00100",false),
                SLA(5,  "00100|01010|10001",false),
                SLA(6,  "11000|00100|00011",false),
                SLA(7,  "00011|00100|11000",false),
                SLA(8,  "01000|10101|00010",false),
                SLA(9,  "00010|10101|01000",false),
                SLA(10, "10000|01110|00001",false),
                SLA(11, "00001|01110|10000",false),
                SLA(12, "01100|10010|00001",false),
                SLA(13, "00001|10010|01100",false),
                SLA(14, "00100|11010|00001",false),
                SLA(15, "00001|11010|00100",false),
                SLA(16, "11000|00101|00010",false),
                SLA(17, "00010|00101|11000",false),
                SLA(18, "01000|10100|00011",false),
                SLA(19, "00011|10100|01000",false),
                SLA(20, "11100|00010|00001",false),
                SLA(21, "00001|00010|11100",false),
                SLA(22, "10000|01000|00111",false),
                SLA(23, "00111|01000|10000",false),
                SLA(24, "10101|01010|00000",false),
                SLA(25, "00000|01010|10101",false),
            }
        };

        /// <summary>
        /// Fifty entries numbered 1 to 50. Entries 1 to 5 match the 25-line table at the same
        /// numbers, but from 6 on the numbering diverges and shared definitions sit under other
        /// numbers. For example, "11000|00100|00011" is 6 in the 25-line table but 28 here, and
        /// "10000|01110|00001" is 10 there but 48 here. Code that moves a game from 25 to 50 lines
        /// therefore cannot assume a line keeps its number. This list holds its own
        /// SingleLineArtifact objects, so editing one table leaves the other alone.
        /// </summary>
        public static readonly LinesArtifact Three_By_Five_50_Line = new LinesArtifact
        {
            NumberOfLines = 50,
            Lines = new List<SingleLineArtifact>
            {
                SLA(1,  "00000|11111|00000",false), 
                SLA(2,  "11111|00000|00000",false), 
                SLA(3,  "00000|00000|11111",false), 
                SLA(4,  "10001|01010|00100",false), 
                SLA(5,  "00100|01010|10001",false), 
                SLA(6,  "11011|00100|00000",false),
                SLA(7,  "00000|00100|11011",false),
                SLA(8,  "00000|10001|01110",false), 
                SLA(9,  "01110|10001|00000",false), 
                SLA(10, "10001|01110|00000",false), 
                SLA(11, "00000|01110|10001",false),
                SLA(12, "10101|01010|00000",false),
                SLA(13, "00000|01010|10101",false),
                SLA(14, "01010|10101|00000",false), 
                SLA(15, "00000|10101|01010",false),
                SLA(16, "00100|11011|00000",false),
                SLA(17, "00000|11011|00100",false),
                SLA(18, "10101|00000|01010",false), 
                SLA(19, "01010|00000|10101",false),
                SLA(20, "01010|10001|00100",false), 
                SLA(21, "00100|10001|01010",false),
                SLA(22, "11011|00000|00100",false),
                SLA(23, "00100|00000|11011",false),
                SLA(24, "10001|00000|01110",false),
                SLA(25, "01110|00000|10001",false), 
                SLA(26, "10001|00100|01010",false), 
                SLA(27, "01010|00100|10001",false),
                SLA(28, "11000|00100|00011",false),
                SLA(29, "00011|00100|11000",false), 
                SLA(30, "01000|10101|00010",false), 
                SLA(31, "00010|10101|01000",false), 
                SLA(32, "10010|00100|01001",false),
                SLA(33, "01001|00100|10010",false),
                SLA(34, "01001|10010|00100",false),
                SLA(35, "00100|10010|01001",false), 
                SLA(36, "10010|01001|00100",false),
                SLA(37, "00100|01001|10010",false),
                SLA(38, "11100|00010|00001",false),
                SLA(39, "00001|00010|11100",false),
                SLA(40, "00010|11100|00001",false),
                SLA(41, "00001|11100|00010",false),
                SLA(42, "10101|00010|01000",false), 
                SLA(43, "01000|00010|10101",false),
                SLA(44, "10101|01000|00010",false), 
                SLA(45, "00010|01000|10101",false),
                SLA(46, "11000|00010|00101",false),
                SLA(47, "00101|00010|11000",false),
                SLA(48, "10000|01110|00001",false),
                SLA(49, "00001|01110|10000",false),                 
                SLA(50, "01100|10010|00001",false)
            }
        };

         /// <summary>
         /// Fifty entries with four groups per definition, built with the two-argument SLA. That
         /// form sets IsRightToLeft to false, so the result is the same as passing false explicitly
         /// as the Three_By_Five tables do. Entries 1 to 4 put all five 1s in the first, second,
         /// third and fourth group in turn. Later entries often pair a definition with its
         /// group-reversed form, e.g. 5 "10001|01010|00100|00000" and 7 "00100|01010|10001|00000".
         /// </summary>
         public static readonly LinesArtifact Four_By_Five_50_Line = new LinesArtifact
        {
            NumberOfLines = 50,
            Lines = new List<SingleLineArtifact>
            {
                SLA(1,   "11111|00000|00000|00000"),
                SLA(2,   "00000|11111|00000|00000"),
                SLA(3,   "00000|00000|11111|00000"),
                SLA(4,   "00000|00000|00000|11111"),
                SLA(5,   "10001|01010|00100|00000"),
                SLA(6,   "00000|10001|01010|00100"),
                SLA(7,   "00100|01010|10001|00000"),
                SLA(8,   "00000|00100|01010|10001"),
                SLA(9,   "11000|00100|00011|00000"),
                SLA(10,  "00000|11000|00100|00011"),
                SLA(11,  "00011|00100|11000|00000"),
                SLA(12,  "00000|00011|00100|11000"),
                SLA(13,  "10000|01110|00001|00000"),
                SLA(14,  "00000|10000|01110|00001"),
                SLA(15,  "00001|01110|10000|00000"),
                SLA(16,  "00000|00001|01110|10000"),
                SLA(17,  "11000|00101|00010|00000"),
                SLA(18,  "00000|11000|00101|00010"),
                SLA(19,  "00010|00101|11000|00000"),
                SLA(20,  "00000|00010|00101|11000"),
                SLA(21,  "11100|00010|00001|00000"),
                SLA(22,  "00000|11100|00010|00001"),
                SLA(23,  "00001|00010|11100|00000"),
                SLA(24,  "00000|00001|00010|11100"),
                SLA(25,  "10000|01000|00111|00000"),
                SLA(26,  "00000|10000|01000|00111"),
                SLA(27,  "00111|01000|10000|00000"),
                SLA(28,  "00000|00111|01000|10000"),
                SLA(29,  "01110|10001|00000|00000"),
                SLA(30,  "00000|00000|10001|01110"),
                SLA(31,  "10001|00000|00000|01110"),
                SLA(32,  "01110|00000|00000|10001"),
                SLA(33,  "01010|00000|00000|10101"),
                SLA(34,  "10101|00000|00000|01010"),
                SLA(35,  "00100|10001|00000|01010"),
                SLA(36,  "01010|00000|10001|00100"),
                SLA(37,  "11011|00000|00000|00100"),
                SLA(38,  "00100|00000|00000|11011"),
                SLA(39,  "00000|10001|00000|01110"),
                SLA(40,  "01110|00000|10001|00000"),
                SLA(41,  "10101|01010|00000|00000"),
                SLA(42,  "00000|10101|01010|00000"),
                SLA(43,  "00000|00000|10101|01010"),
                SLA(44,  "00000|00000|01010|10101"),
                SLA(45,  "00000|01010|10101|00000"),
                SLA(46,  "01010|10101|00000|00000"),
                SLA(47,  "11011|00100|00000|00000"),
                SLA(48,  "00000|00000|00100|11011"),
                SLA(49,  "10101|00000|01010|00000"),
                SLA(50,  "00000|01010|00000|10101")
            }
        };
        
        /// <summary>
        /// One hundred entries. The first fifty repeat the Four_By_Five_50_Line definitions with
        /// the same numbers and order, and entries 51 to 100 are added after them, so a line number
        /// up to 50 names the same definition in both tables. The two lists still hold separate
        /// objects, so a change to a shared definition must be made in both tables to keep them in
        /// step. As in the other tables, NumberOfLines (100) is kept equal to the entry count by
        /// hand.
        /// </summary>
        public static readonly LinesArtifact Four_By_Five_100_Line = new LinesArtifact
        {
                NumberOfLines = 100,
                Lines = new List<SingleLineArtifact>
                {
                SLA(1,   "11111|00000|00000|00000"),
                SLA(2,   "00000|11111|00000|00000"),
                SLA(3,   "00000|00000|11111|00000"),
                SLA(4,   "00000|00000|00000|11111"),
                SLA(5,   "10001|01010|00100|00000"),
                SLA(6,   "00000|10001|01010|00100"),
                SLA(7,   "00100|01010|10001|00000"),
                SLA(8,   "00000|00100|01010|10001"),
                SLA(9,   "11000|00100|00011|00000"),
                SLA(10,  "00000|11000|00100|00011"),
                SLA(11,  "00011|00100|11000|00000"),
                SLA(12,  "00000|00011|00100|11000"),
                SLA(13,  "10000|01110|00001|00000"),
                SLA(14,  "00000|10000|01110|00001"),
                SLA(15,  "00001|01110|10000|00000"),
                SLA(16,  "00000|00001|01110|10000"),
                SLA(17,  "11000|00101|00010|00000"),
                SLA(18,  "00000|11000|00101|00010"),
                SLA(19,  "00010|00101|11000|00000"),
                SLA(20,  "00000|00010|00101|11000"),
                SLA(21,  "11100|00010|00001|00000"),
                SLA(22,  "00000|11100|00010|00001"),
                SLA(23,  "00001|00010|11100|00000"),
                SLA(24,  "00000|00001|00010|11100"),
                SLA(25,  "10000|01000|00111|00000"),
                SLA(26,  "00000|10000|01000|00111"),
                SLA(27,  "00111|01000|10000|00000"),
                SLA(28,  "00000|00111|01000|10000"),
                SLA(29,  "01110|10001|00000|00000"),
                SLA(30,  "00000|00000|10001|01110"),
                SLA(31,  "10001|00000|00000|01110"),
                SLA(32,  "01110|00000|00000|10001"),
                SLA(33,  "01010|00000|00000|10101"),
                SLA(34,  "10101|00000|00000|01010"),
                SLA(35,  "00100|10001|00000|01010"),
                SLA(36,  "01010|00000|10001|00100"),
                SLA(37,  "11011|00000|00000|00100"),
                SLA(38,  "00100|00000|00000|11011"),
                SLA(39,  "00000|10001|00000|01110"),
                SLA(40,  "01110|00000|10001|00000"),
                SLA(41,  "10101|01010|00000|00000"),
                SLA(42,  "00000|10101|01010|00000"),
                SLA(43,  "00000|00000|10101|01010"),
                SLA(44,  "00000|00000|01010|10101"),
                SLA(45,  "00000|01010|10101|00000"),
                SLA(46,  "01010|10101|00000|00000"),
                SLA(47,  "11011|00100|00000|00000"),
                SLA(48,  "00000|00000|00100|11011"),
                SLA(49,  "10101|00000|01010|00000"),
                SLA(50,  "00000|01010|00000|10101")  ,
                SLA(51,  "00000|10101|00000|01010")  ,
                SLA(52,  "01010|00000|10101|00000")  ,
                SLA(53,  "10001|00000|01110|00000")  ,
                SLA(54,  "00000|01110|00000|10001")  ,
                SLA(55,  "10001|00100|01010|00000")  ,
                SLA(56,  "00000|01010|00100|10001")  ,
                SLA(57,  "00000|11011|00100|00000")  ,
                SLA(58,  "00000|00100|11011|00000")  ,
                SLA(59,  "00000|10001|00100|01010")  ,
                SLA(60,  "01010|00100|10001|00000")  ,
                SLA(61,  "10001|00000|00100|01010")  ,
                SLA(62,  "01010|00100|00000|10001")  ,
                SLA(63,  "00100|11011|00000|00000")  ,
                SLA(64,  "00000|00000|11011|00100")  ,
                SLA(65,  "00100|10001|01010|00000")  ,
                SLA(66,  "00000|01010|10001|00100")  ,
                SLA(67,  "11110|00001|00000|00000")  ,
                SLA(68,  "00000|11110|00001|00000")  ,
                SLA(69,  "00000|00000|11110|00001")  ,
                SLA(70,  "00000|00000|00001|11110")  ,
                SLA(71,  "00000|00001|11110|00000")  ,
                SLA(72,  "00001|11110|00000|00000")  ,
                SLA(73,  "11100|00011|00000|00000")  ,
                SLA(74,  "00000|11100|00011|00000")  ,
                SLA(75,  "00000|00000|11100|00011")  ,
                SLA(76,  "00000|00000|00011|11100")  ,
                SLA(77,  "00000|00011|11100|00000")  ,
                SLA(78,  "00011|11100|00000|00000")  ,
                SLA(79,  "01111|10000|00000|00000")  ,
                SLA(80,  "00000|01111|10000|00000")  ,
                SLA(81,  "00000|00000|01111|10000")  ,
                SLA(82,  "00000|00000|10000|01111")  ,
                SLA(83,  "00000|10000|01111|00000")  ,
                SLA(84,  "10000|01111|00000|00000")  ,
                SLA(85,  "10111|01000|00000|00000")  ,
                SLA(86,  "00000|00000|01000|10111")  ,
                SLA(87,  "11101|00010|00000|00000")  ,
                SLA(88,  "00000|00000|00010|11101")  ,
                SLA(89,  "11000|00000|00000|00111")  ,
                SLA(90,  "00111|00000|00000|11000")  ,
                SLA(91,  "01110|00001|10000|00000")  ,
                SLA(92,  "00000|10000|00001|01110")  ,
                SLA(93,  "11100|00000|00000|00011")  ,
                SLA(94,  "00011|00000|00000|11100")  ,
                SLA(95,  "10000|00000|00000|01111")  ,
                SLA(96,  "01111|00000|00000|10000")  ,
                SLA(97,  "00001|00000|00000|11110")  ,
                SLA(98,  "11110|00000|00000|00001")  ,
                SLA(99,  "01111|00000|10000|00000")  ,
                SLA(100, "00000|10000|00000|01111")
            }
        };

        
        /// <summary>
        /// Three-argument form used by the Three_By_Five tables. Each call builds a new
        /// SingleLineArtifact, so no two entries or tables share an instance. The definition string
        /// is stored as given: nothing here checks its group count, length or characters, so a
        /// mistyped entry passes through unchanged.
        /// </summary>
        private static SingleLineArtifact SLA(int nNumber, string sDef, bool bRightToLeft)
        {
            return new SingleLineArtifact
            {
                LineNumber = nNumber,
                LineDefinition = sDef,
                IsRightToLeft = bRightToLeft
            };
        }

        /// <summary>
        /// Two-argument form used by the Four_By_Five tables. It yields the same field values as
        /// calling the three-argument form with false; it simply assigns them one at a time.
        /// </summary>
        private static SingleLineArtifact SLA(int nNumber, string sDef)
        {
            SingleLineArtifact artifact = new SingleLineArtifact();

            artifact.LineNumber = nNumber;
            artifact.LineDefinition = sDef;
            // Fixed at false here, so a right-to-left entry has to use the three-argument form.
            artifact.IsRightToLeft = false;

            return artifact;
        }

    }
}
