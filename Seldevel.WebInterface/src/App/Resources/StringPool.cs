namespace App.Resources
{
    internal partial class StringPool
    {
        public static string GetString2()
        {
            // A null slot sends the call to ReadString, which fills the slot, so later calls
            // return the cached entry.
            return Cache[2] ?? ReadString(2, 0, 40);
        }

        public static string GetString3()
        {
            // The entries sit end to end: each start is the previous start plus its length. Entry
            // 2 covers 0 to 40, and entry 3 starts at 40 and ends at 87.
            return Cache[3] ?? ReadString(3, 40, 47);
        }

        public static string GetString4()
        {
            return Cache[4] ?? ReadString(4, 87, 11);
        }

        public static string GetString5()
        {
            return Cache[5] ?? ReadString(5, 98, 18);
        }

        public static string GetString6()
        {
            return Cache[6] ?? ReadString(6, 116, 25);
        }

        public static string GetString7()
        {
            return Cache[7] ?? ReadString(7, 141, 32);
        }

        public static string GetString8()
        {
            return Cache[8] ?? ReadString(8, 173, 39);
        }

        public static string GetString9()
        {
            // Entry 9 ends at 212 + 46 = 258. Entry 11 starts there, so index 10 takes no room in
            // the data.
            return Cache[9] ?? ReadString(9, 212, 46);
        }

        public static string GetString11()
        {
            return Cache[11] ?? ReadString(11, 258, 32);
        }

        public static string GetString12()
        {
            return Cache[12] ?? ReadString(12, 290, 39);
        }

        public static string GetString13()
        {
            return Cache[13] ?? ReadString(13, 329, 46);
        }

        public static string GetString14()
        {
            // Entry 14 ends at 375 + 10 = 385, which is where entry 16 starts.
            return Cache[14] ?? ReadString(14, 375, 10);
        }

        public static string GetString16()
        {
            return Cache[16] ?? ReadString(16, 385, 24);
        }

        public static string GetString17()
        {
            return Cache[17] ?? ReadString(17, 409, 31);
        }

        public static string GetString18()
        {
            return Cache[18] ?? ReadString(18, 440, 38);
        }

        public static string GetString19()
        {
            // Entry 19 ends at 478 + 45 = 523, which is where entry 21 starts.
            return Cache[19] ?? ReadString(19, 478, 45);
        }

        public static string GetString21()
        {
            return Cache[21] ?? ReadString(21, 523, 39);
        }

        public static string GetString22()
        {
            return Cache[22] ?? ReadString(22, 562, 46);
        }

        public static string GetString23()
        {
            return Cache[23] ?? ReadString(23, 608, 10);
        }

        public static string GetString24()
        {
            return Cache[24] ?? ReadString(24, 618, 17);
        }

        public static string GetString25()
        {
            return Cache[25] ?? ReadString(25, 635, 24);
        }

        public static string GetString26()
        {
            return Cache[26] ?? ReadString(26, 659, 31);
        }

        public static string GetString27()
        {
            return Cache[27] ?? ReadString(27, 690, 38);
        }

        public static string GetString28()
        {
            return Cache[28] ?? ReadString(28, 728, 45);
        }

        public static string GetString29()
        {
            return Cache[29] ?? ReadString(29, 773, 9);
        }

        public static string GetString30()
        {
            return Cache[30] ?? ReadString(30, 782, 39);
        }

        public static string GetString31()
        {
            return Cache[31] ?? ReadString(31, 821, 46);
        }

        public static string GetString32()
        {
            return Cache[32] ?? ReadString(32, 867, 10);
        }

        public static string GetString33()
        {
            return Cache[33] ?? ReadString(33, 877, 17);
        }

        public static string GetString34()
        {
            return Cache[34] ?? ReadString(34, 894, 24);
        }

        public static string GetString35()
        {
            return Cache[35] ?? ReadString(35, 918, 31);
        }

        public static string GetString36()
        {
            return Cache[36] ?? ReadString(36, 949, 38);
        }

        public static string GetString37()
        {
            return Cache[37] ?? ReadString(37, 987, 45);
        }

        public static string GetString38()
        {
            return Cache[38] ?? ReadString(38, 1032, 9);
        }

        public static string GetString39()
        {
            return Cache[39] ?? ReadString(39, 1041, 16);
        }

        public static string GetString40()
        {
            return Cache[40] ?? ReadString(40, 1057, 46);
        }

        public static string GetString41()
        {
            return Cache[41] ?? ReadString(41, 1103, 10);
        }

        public static string GetString42()
        {
            return Cache[42] ?? ReadString(42, 1113, 17);
        }

        public static string GetString43()
        {
            return Cache[43] ?? ReadString(43, 1130, 24);
        }

        public static string GetString44()
        {
            return Cache[44] ?? ReadString(44, 1154, 31);
        }

        public static string GetString45()
        {
            return Cache[45] ?? ReadString(45, 1185, 38);
        }

        public static string GetString46()
        {
            return Cache[46] ?? ReadString(46, 1223, 45);
        }

        public static string GetString47()
        {
            return Cache[47] ?? ReadString(47, 1268, 9);
        }

        public static string GetString48()
        {
            return Cache[48] ?? ReadString(48, 1277, 16);
        }

        public static string GetString49()
        {
            return Cache[49] ?? ReadString(49, 1293, 23);
        }

        public static string GetString50()
        {
            return Cache[50] ?? ReadString(50, 1316, 10);
        }

        public static string GetString51()
        {
            return Cache[51] ?? ReadString(51, 1326, 17);
        }

        public static string GetString52()
        {
            return Cache[52] ?? ReadString(52, 1343, 24);
        }

        public static string GetString53()
        {
            return Cache[53] ?? ReadString(53, 1367, 31);
        }

        public static string GetString54()
        {
            return Cache[54] ?? ReadString(54, 1398, 38);
        }

        public static string GetString55()
        {
            return Cache[55] ?? ReadString(55, 1436, 45);
        }

        public static string GetString56()
        {
            return Cache[56] ?? ReadString(56, 1481, 9);
        }

        public static string GetString57()
        {
            return Cache[57] ?? ReadString(57, 1490, 16);
        }

        public static string GetString58()
        {
            return Cache[58] ?? ReadString(58, 1506, 23);
        }

        public static string GetString59()
        {
            return Cache[59] ?? ReadString(59, 1529, 30);
        }

        public static string GetString60()
        {
            return Cache[60] ?? ReadString(60, 1559, 17);
        }

        public static string GetString61()
        {
            return Cache[61] ?? ReadString(61, 1576, 24);
        }

        public static string GetString62()
        {
            return Cache[62] ?? ReadString(62, 1600, 31);
        }

        public static string GetString63()
        {
            return Cache[63] ?? ReadString(63, 1631, 38);
        }

        public static string GetString64()
        {
            return Cache[64] ?? ReadString(64, 1669, 45);
        }

        public static string GetString65()
        {
            return Cache[65] ?? ReadString(65, 1714, 9);
        }

        public static string GetString66()
        {
            return Cache[66] ?? ReadString(66, 1723, 16);
        }

        public static string GetString67()
        {
            return Cache[67] ?? ReadString(67, 1739, 23);
        }

        public static string GetString68()
        {
            return Cache[68] ?? ReadString(68, 1762, 30);
        }

        public static string GetString69()
        {
            return Cache[69] ?? ReadString(69, 1792, 37);
        }

        public static string GetString70()
        {
            return Cache[70] ?? ReadString(70, 1829, 24);
        }

        public static string GetString71()
        {
            return Cache[71] ?? ReadString(71, 1853, 31);
        }

        public static string GetString72()
        {
            return Cache[72] ?? ReadString(72, 1884, 38);
        }

        public static string GetString73()
        {
            return Cache[73] ?? ReadString(73, 1922, 45);
        }

        public static string GetString74()
        {
            // Entry 74 ends at 1967 + 9 = 1976. Entry 86 starts there, so indices 75 to 85 take no
            // room.
            return Cache[74] ?? ReadString(74, 1967, 9);
        }

        public static string GetString86()
        {
            return Cache[86] ?? ReadString(86, 1976, 30);
        }

        public static string GetString88()
        {
            return Cache[88] ?? ReadString(88, 2006, 44);
        }

        public static string GetString90()
        {
            return Cache[90] ?? ReadString(90, 2050, 38);
        }

        public static string GetString99()
        {
            return Cache[99] ?? ReadString(99, 2088, 15);
        }

        public static string GetString100()
        {
            return Cache[100] ?? ReadString(100, 2103, 17);
        }

        public static string GetString101()
        {
            return Cache[101] ?? ReadString(101, 2120, 24);
        }

        public static string GetString102()
        {
            return Cache[102] ?? ReadString(102, 2144, 31);
        }

        public static string GetString103()
        {
            return Cache[103] ?? ReadString(103, 2175, 38);
        }

        public static string GetString104()
        {
            return Cache[104] ?? ReadString(104, 2213, 45);
        }

        public static string GetString105()
        {
            return Cache[105] ?? ReadString(105, 2258, 9);
        }

        public static string GetString106()
        {
            return Cache[106] ?? ReadString(106, 2267, 16);
        }

        public static string GetString107()
        {
            return Cache[107] ?? ReadString(107, 2283, 23);
        }

        public static string GetString108()
        {
            return Cache[108] ?? ReadString(108, 2306, 30);
        }

        public static string GetString109()
        {
            return Cache[109] ?? ReadString(109, 2336, 37);
        }

        public static string GetString110()
        {
            return Cache[110] ?? ReadString(110, 2373, 24);
        }

        public static string GetString132()
        {
            // Entry 132 runs from 2397 to 2406, which is where entry 146 starts.
            return Cache[132] ?? ReadString(132, 2397, 9);
        }

        public static string GetString146()
        {
            return Cache[146] ?? ReadString(146, 2406, 44);
        }

        public static string GetString147()
        {
            return Cache[147] ?? ReadString(147, 2450, 8);
        }

        public static string GetString148()
        {
            return Cache[148] ?? ReadString(148, 2458, 15);
        }

        public static string GetString149()
        {
            return Cache[149] ?? ReadString(149, 2473, 22);
        }

        public static string GetString150()
        {
            return Cache[150] ?? ReadString(150, 2495, 9);
        }

        public static string GetString151()
        {
            return Cache[151] ?? ReadString(151, 2504, 16);
        }

        public static string GetString152()
        {
            return Cache[152] ?? ReadString(152, 2520, 23);
        }

        public static string GetString153()
        {
            return Cache[153] ?? ReadString(153, 2543, 30);
        }

        public static string GetString159()
        {
            return Cache[159] ?? ReadString(159, 2573, 29);
        }

        public static string GetString160()
        {
            return Cache[160] ?? ReadString(160, 2602, 16);
        }

        public static string GetString161()
        {
            return Cache[161] ?? ReadString(161, 2618, 23);
        }

        public static string GetString162()
        {
            return Cache[162] ?? ReadString(162, 2641, 30);
        }

        public static string GetString163()
        {
            return Cache[163] ?? ReadString(163, 2671, 37);
        }

        public static string GetString164()
        {
            return Cache[164] ?? ReadString(164, 2708, 44);
        }

        public static string GetString165()
        {
            return Cache[165] ?? ReadString(165, 2752, 8);
        }

        public static string GetString166()
        {
            return Cache[166] ?? ReadString(166, 2760, 15);
        }

        public static string GetString167()
        {
            return Cache[167] ?? ReadString(167, 2775, 22);
        }

        public static string GetString168()
        {
            return Cache[168] ?? ReadString(168, 2797, 29);
        }

        public static string GetString169()
        {
            return Cache[169] ?? ReadString(169, 2826, 36);
        }

        public static string GetString170()
        {
            return Cache[170] ?? ReadString(170, 2862, 23);
        }

        public static string GetString171()
        {
            return Cache[171] ?? ReadString(171, 2885, 30);
        }

        public static string GetString172()
        {
            return Cache[172] ?? ReadString(172, 2915, 37);
        }

        public static string GetString173()
        {
            return Cache[173] ?? ReadString(173, 2952, 44);
        }

        public static string GetString174()
        {
            return Cache[174] ?? ReadString(174, 2996, 8);
        }

        public static string GetString175()
        {
            return Cache[175] ?? ReadString(175, 3004, 15);
        }

        public static string GetString176()
        {
            return Cache[176] ?? ReadString(176, 3019, 22);
        }

        public static string GetString177()
        {
            return Cache[177] ?? ReadString(177, 3041, 29);
        }

        public static string GetString178()
        {
            return Cache[178] ?? ReadString(178, 3070, 36);
        }

        public static string GetString179()
        {
            return Cache[179] ?? ReadString(179, 3106, 43);
        }

        public static string GetString180()
        {
            return Cache[180] ?? ReadString(180, 3149, 30);
        }

        public static string GetString191()
        {
            return Cache[191] ?? ReadString(191, 3179, 44);
        }

        public static string GetString192()
        {
            return Cache[192] ?? ReadString(192, 3223, 8);
        }

        public static string GetString193()
        {
            return Cache[193] ?? ReadString(193, 3231, 15);
        }

        public static string GetString199()
        {
            // Entry 199 is the last one and ends at 3246 + 14 = 3260. Its index must stay below
            // 200, the size of Cache.
            return Cache[199] ?? ReadString(199, 3246, 14);
        }

        // Stand-in: the packed data behind this table is missing. ReadString reads, decodes and
        // holds nothing; it puts string.Empty in the entry's slot and returns it.
        static readonly string[] Cache = new string[200];

        /// <summary>
        /// Index picks the slot in Cache and must lie from 0 to 199. Start and length give the
        /// entry's place in the data. When an entry is added or resized, every later start moves by
        /// the same amount.
        /// </summary>
        static string ReadString(int index, int start, int length)
        {
            // The assignment fills the slot, so each getter calls this at most once.
            return Cache[index] = string.Empty;
        }
    }
}
