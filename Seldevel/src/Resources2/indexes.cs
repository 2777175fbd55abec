/*
 * Holds a static table of strings reached through 680 accessors, one per slot from 2069 to 2748.
 * It then declares the delegates, enums and interfaces that the session, storage, tracking,
 * settings and alerting code is written against. Each accessor reads its own slot of the shared
 * array dgt. If the slot is still null, the accessor calls dgu with the slot number and two more
 * integers, and dgu writes the slot and returns it, so only the first call per slot reaches dgu.
 * Some accessors are methods and some are get-only properties, and callers must use the matching
 * syntax. The interfaces hold no state; they fix call shapes, out-parameter duties and add/remove
 * handler pairs that implementations must honour.
 */
namespace Resources2
{
    internal partial class ErrorMessages
    {
        /// <summary>
        /// Each accessor returns the entry in dgt at its own number and calls dgu only when that
        /// entry is null, so a non-null entry in dgt always takes precedence.
        /// </summary>
        public static string Text2069()
        {
            // The second argument of each dgu call equals the previous call's second argument plus
            // its third: 77880 + 41 = 77921 for the next entry. Editing one third argument means
            // shifting every later second argument by the same amount.
            return dgt[2069] ?? dgu(2069, 77880, 41);
        }

        /// <summary>
        /// From Text2069 through Text2277 the number in the accessor's name, the dgt index and the
        /// first dgu argument are the same value, here 2070. A copy-pasted accessor that changes
        /// only one of the three reads one slot and fills another.
        /// </summary>
        public static string Text2070()
        {
            // The same chaining applies to every accessor in this file: 77921 + 53 = 77974 for
            // Text2071.
            return dgt[2070] ?? dgu(2070, 77921, 53);
        }

        /// <summary>
        /// The first call finds slot 2071 null, so dgu(2071, 77974, 88) runs and stores its result
        /// back at 2071. Later calls find the slot non-null, the ?? stops there, and dgu is not
        /// called again for this index.
        /// </summary>
        public static string Text2071()
        {
            // 77974 + 88 = 78062, which is exactly the second argument that Text2072 passes.
            return dgt[2071] ?? dgu(2071, 77974, 88);
        }

        public static string Text2072()
        {
            // 78062 + 166 = 78228, the second argument of Text2073. A large third argument only
            // moves the next second argument; the slot index still advances by one.
            return dgt[2072] ?? dgu(2072, 78062, 166);
        }

        public static string Text2073()
        {
            return dgt[2073] ?? dgu(2073, 78228, 10);
        }

        public static string Text2074()
        {
            // 78238 + 211 = 78449 starts Text2075. The step between these two second arguments is
            // 211, while the step between their slot indexes is 1.
            return dgt[2074] ?? dgu(2074, 78238, 211);
        }

        public static string Text2075()
        {
            // 78449 + 46 = 78495, the second argument passed by Text2076.
            return dgt[2075] ?? dgu(2075, 78449, 46);
        }

        public static string Text2076()
        {
            // The index moves from 2076 to 2077, a step of one, while the second argument moves
            // from 78495 to 78622, a step of 127, which is this call's third argument.
            return dgt[2076] ?? dgu(2076, 78495, 127);
        }

        public static string Text2077()
        {
            return dgt[2077] ?? dgu(2077, 78622, 43);
        }

        public static string Text2078()
        {
            // 78665 + 6 = 78671, carried into Text2079.
            return dgt[2078] ?? dgu(2078, 78665, 6);
        }

        public static string Text2079()
        {
            return dgt[2079] ?? dgu(2079, 78671, 10);
        }

        public static string Text2080()
        {
            // 78681 + 66 = 78747 for Text2081.
            return dgt[2080] ?? dgu(2080, 78681, 66);
        }

        public static string Text2081()
        {
            return dgt[2081] ?? dgu(2081, 78747, 18);
        }

        public static string Text2082()
        {
            return dgt[2082] ?? dgu(2082, 78765, 10);
        }

        public static string Text2083()
        {
            return dgt[2083] ?? dgu(2083, 78775, 18);
        }

        public static string Text2084()
        {
            return dgt[2084] ?? dgu(2084, 78793, 16);
        }

        public static string Text2085()
        {
            // 78809 + 47 = 78856 starts Text2086.
            return dgt[2085] ?? dgu(2085, 78809, 47);
        }

        /// <summary>
        /// Text2086 and Text2087 both pass 6 as the third argument, but their second arguments are
        /// 78856 and 78862. Equal third arguments do not make two calls interchangeable, because
        /// each has its own slot and its own second argument.
        /// </summary>
        public static string Text2086()
        {
            return dgt[2086] ?? dgu(2086, 78856, 6);
        }

        public static string Text2087()
        {
            return dgt[2087] ?? dgu(2087, 78862, 6);
        }

        public static string Text2088()
        {
            return dgt[2088] ?? dgu(2088, 78868, 7);
        }

        public static string Text2089()
        {
            return dgt[2089] ?? dgu(2089, 78875, 8);
        }

        public static string Text2090()
        {
            // 78883 + 3 = 78886 for Text2091.
            return dgt[2090] ?? dgu(2090, 78883, 3);
        }

        public static string Text2091()
        {
            return dgt[2091] ?? dgu(2091, 78886, 12);
        }

        public static string Text2092()
        {
            return dgt[2092] ?? dgu(2092, 78898, 6);
        }

        public static string Text2093()
        {
            // With a third argument of 1, the next call starts exactly one higher: 78904 + 1 =
            // 78905.
            return dgt[2093] ?? dgu(2093, 78904, 1);
        }

        /// <summary>
        /// Text2094 starts one past Text2093's 78904, at 78905, and 78905 + 7 = 78912 is passed to
        /// Text2095.
        /// </summary>
        public static string Text2094()
        {
            return dgt[2094] ?? dgu(2094, 78905, 7);
        }

        public static string Text2095()
        {
            return dgt[2095] ?? dgu(2095, 78912, 36);
        }

        public static string Text2096()
        {
            return dgt[2096] ?? dgu(2096, 78948, 5);
        }

        public static string Text2097()
        {
            // 78953 + 60 = 79013, the start of Text2098.
            return dgt[2097] ?? dgu(2097, 78953, 60);
        }

        public static string Text2098()
        {
            return dgt[2098] ?? dgu(2098, 79013, 6);
        }

        public static string Text2099()
        {
            return dgt[2099] ?? dgu(2099, 79019, 23);
        }

        public static string Text2100()
        {
            // 79042 + 50 = 79092 for Text2101.
            return dgt[2100] ?? dgu(2100, 79042, 50);
        }

        public static string Text2101()
        {
            return dgt[2101] ?? dgu(2101, 79092, 10);
        }

        public static string Text2102()
        {
            return dgt[2102] ?? dgu(2102, 79102, 27);
        }

        public static string Text2103()
        {
            return dgt[2103] ?? dgu(2103, 79129, 9);
        }

        public static string Text2104()
        {
            // 79138 + 41 = 79179 for Text2105.
            return dgt[2104] ?? dgu(2104, 79138, 41);
        }

        public static string Text2105()
        {
            return dgt[2105] ?? dgu(2105, 79179, 8);
        }

        public static string Text2106()
        {
            return dgt[2106] ?? dgu(2106, 79187, 14);
        }

        /// <summary>
        /// Text2107 and Text2108 each pass 1, so three consecutive second arguments are 79201,
        /// 79202 and 79203.
        /// </summary>
        public static string Text2107()
        {
            return dgt[2107] ?? dgu(2107, 79201, 1);
        }

        public static string Text2108()
        {
            return dgt[2108] ?? dgu(2108, 79202, 1);
        }

        public static string Text2109()
        {
            return dgt[2109] ?? dgu(2109, 79203, 14);
        }

        public static string Text2110()
        {
            // Text2109 and Text2110 both pass 14: 79203 + 14 = 79217, and 79217 + 14 = 79231 for
            // Text2111.
            return dgt[2110] ?? dgu(2110, 79217, 14);
        }

        public static string Text2111()
        {
            return dgt[2111] ?? dgu(2111, 79231, 23);
        }

        public static string Text2112()
        {
            return dgt[2112] ?? dgu(2112, 79254, 12);
        }

        public static string Text2113()
        {
            // 79266 + 83 = 79349, the second argument of Text2114.
            return dgt[2113] ?? dgu(2113, 79266, 83);
        }

        public static string Text2114()
        {
            return dgt[2114] ?? dgu(2114, 79349, 51);
        }

        public static string Text2115()
        {
            return dgt[2115] ?? dgu(2115, 79400, 66);
        }

        public static string Text2116()
        {
            return dgt[2116] ?? dgu(2116, 79466, 41);
        }

        public static string Text2117()
        {
            return dgt[2117] ?? dgu(2117, 79507, 82);
        }

        public static string Text2118()
        {
            // 79589 + 88 = 79677 for Text2119.
            return dgt[2118] ?? dgu(2118, 79589, 88);
        }

        public static string Text2119()
        {
            return dgt[2119] ?? dgu(2119, 79677, 28);
        }

        public static string Text2120()
        {
            return dgt[2120] ?? dgu(2120, 79705, 23);
        }

        public static string Text2121()
        {
            return dgt[2121] ?? dgu(2121, 79728, 32);
        }

        public static string Text2122()
        {
            return dgt[2122] ?? dgu(2122, 79760, 29);
        }

        /// <summary>
        /// Text2122 and Text2123 both pass 29, stepping 79760 to 79789 to 79818.
        /// </summary>
        public static string Text2123()
        {
            return dgt[2123] ?? dgu(2123, 79789, 29);
        }

        public static string Text2124()
        {
            return dgt[2124] ?? dgu(2124, 79818, 19);
        }

        public static string Text2125()
        {
            return dgt[2125] ?? dgu(2125, 79837, 25);
        }

        public static string Text2126()
        {
            return dgt[2126] ?? dgu(2126, 79862, 51);
        }

        public static string Text2127()
        {
            return dgt[2127] ?? dgu(2127, 79913, 8);
        }

        public static string Text2128()
        {
            // 79921 + 73 = 79994 for Text2129.
            return dgt[2128] ?? dgu(2128, 79921, 73);
        }

        public static string Text2129()
        {
            return dgt[2129] ?? dgu(2129, 79994, 18);
        }

        public static string Text2130()
        {
            return dgt[2130] ?? dgu(2130, 80012, 37);
        }

        public static string Text2131()
        {
            return dgt[2131] ?? dgu(2131, 80049, 55);
        }

        public static string Text2132()
        {
            // 80104 + 4 = 80108, the start for Text2133.
            return dgt[2132] ?? dgu(2132, 80104, 4);
        }

        public static string Text2133()
        {
            return dgt[2133] ?? dgu(2133, 80108, 5);
        }

        public static string Text2134()
        {
            return dgt[2134] ?? dgu(2134, 80113, 9);
        }

        public static string Text2135()
        {
            return dgt[2135] ?? dgu(2135, 80122, 18);
        }

        public static string Text2136()
        {
            return dgt[2136] ?? dgu(2136, 80140, 12);
        }

        public static string Text2137()
        {
            return dgt[2137] ?? dgu(2137, 80152, 33);
        }

        public static string Text2138()
        {
            return dgt[2138] ?? dgu(2138, 80185, 16);
        }

        public static string Text2139()
        {
            return dgt[2139] ?? dgu(2139, 80201, 43);
        }

        public static string Text2140()
        {
            // 80244 + 12 = 80256 for Text2141.
            return dgt[2140] ?? dgu(2140, 80244, 12);
        }

        public static string Text2141()
        {
            return dgt[2141] ?? dgu(2141, 80256, 39);
        }

        public static string Text2142()
        {
            return dgt[2142] ?? dgu(2142, 80295, 21);
        }

        public static string Text2143()
        {
            return dgt[2143] ?? dgu(2143, 80316, 13);
        }

        public static string Text2144()
        {
            return dgt[2144] ?? dgu(2144, 80329, 18);
        }

        public static string Text2145()
        {
            return dgt[2145] ?? dgu(2145, 80347, 19);
        }

        public static string Text2146()
        {
            // 80366 + 14 = 80380 for Text2147.
            return dgt[2146] ?? dgu(2146, 80366, 14);
        }

        public static string Text2147()
        {
            return dgt[2147] ?? dgu(2147, 80380, 16);
        }

        public static string Text2148()
        {
            return dgt[2148] ?? dgu(2148, 80396, 10);
        }

        public static string Text2149()
        {
            return dgt[2149] ?? dgu(2149, 80406, 13);
        }

        public static string Text2150()
        {
            return dgt[2150] ?? dgu(2150, 80419, 9);
        }

        public static string Text2151()
        {
            return dgt[2151] ?? dgu(2151, 80428, 23);
        }

        public static string Text2152()
        {
            return dgt[2152] ?? dgu(2152, 80451, 9);
        }

        public static string Text2153()
        {
            return dgt[2153] ?? dgu(2153, 80460, 11);
        }

        public static string Text2154()
        {
            // 80471 + 63 = 80534 for Text2155.
            return dgt[2154] ?? dgu(2154, 80471, 63);
        }

        public static string Text2155()
        {
            return dgt[2155] ?? dgu(2155, 80534, 4);
        }

        public static string Text2156()
        {
            return dgt[2156] ?? dgu(2156, 80538, 5);
        }

        public static string Text2157()
        {
            return dgt[2157] ?? dgu(2157, 80543, 20);
        }

        public static string Text2158()
        {
            return dgt[2158] ?? dgu(2158, 80563, 15);
        }

        public static string Text2159()
        {
            return dgt[2159] ?? dgu(2159, 80578, 13);
        }

        public static string Text2160()
        {
            return dgt[2160] ?? dgu(2160, 80591, 14);
        }

        public static string Text2161()
        {
            return dgt[2161] ?? dgu(2161, 80605, 7);
        }

        public static string Text2162()
        {
            return dgt[2162] ?? dgu(2162, 80612, 14);
        }

        public static string Text2163()
        {
            // 80626 + 47 = 80673 for Text2164.
            return dgt[2163] ?? dgu(2163, 80626, 47);
        }

        public static string Text2164()
        {
            return dgt[2164] ?? dgu(2164, 80673, 10);
        }

        public static string Text2165()
        {
            return dgt[2165] ?? dgu(2165, 80683, 38);
        }

        public static string Text2166()
        {
            return dgt[2166] ?? dgu(2166, 80721, 5);
        }

        public static string Text2167()
        {
            return dgt[2167] ?? dgu(2167, 80726, 12);
        }

        public static string Text2168()
        {
            return dgt[2168] ?? dgu(2168, 80738, 8);
        }

        public static string Text2169()
        {
            return dgt[2169] ?? dgu(2169, 80746, 9);
        }

        public static string Text2170()
        {
            return dgt[2170] ?? dgu(2170, 80755, 9);
        }

        public static string Text2171()
        {
            return dgt[2171] ?? dgu(2171, 80764, 12);
        }

        public static string Text2172()
        {
            // 80776 + 52 = 80828 for Text2173.
            return dgt[2172] ?? dgu(2172, 80776, 52);
        }

        public static string Text2173()
        {
            return dgt[2173] ?? dgu(2173, 80828, 18);
        }

        public static string Text2174()
        {
            return dgt[2174] ?? dgu(2174, 80846, 8);
        }

        public static string Text2175()
        {
            return dgt[2175] ?? dgu(2175, 80854, 15);
        }

        public static string Text2176()
        {
            return dgt[2176] ?? dgu(2176, 80869, 16);
        }

        public static string Text2177()
        {
            return dgt[2177] ?? dgu(2177, 80885, 17);
        }

        public static string Text2178()
        {
            return dgt[2178] ?? dgu(2178, 80902, 18);
        }

        public static string Text2179()
        {
            return dgt[2179] ?? dgu(2179, 80920, 7);
        }

        public static string Text2180()
        {
            // 80927 + 30 = 80957 for Text2181.
            return dgt[2180] ?? dgu(2180, 80927, 30);
        }

        public static string Text2181()
        {
            return dgt[2181] ?? dgu(2181, 80957, 9);
        }

        public static string Text2182()
        {
            return dgt[2182] ?? dgu(2182, 80966, 13);
        }

        public static string Text2183()
        {
            return dgt[2183] ?? dgu(2183, 80979, 6);
        }

        public static string Text2184()
        {
            return dgt[2184] ?? dgu(2184, 80985, 15);
        }

        public static string Text2185()
        {
            return dgt[2185] ?? dgu(2185, 81000, 10);
        }

        public static string Text2186()
        {
            // 81010 + 62 = 81072 for Text2187.
            return dgt[2186] ?? dgu(2186, 81010, 62);
        }

        public static string Text2187()
        {
            return dgt[2187] ?? dgu(2187, 81072, 13);
        }

        public static string Text2188()
        {
            return dgt[2188] ?? dgu(2188, 81085, 15);
        }

        public static string Text2189()
        {
            return dgt[2189] ?? dgu(2189, 81100, 15);
        }

        public static string Text2190()
        {
            return dgt[2190] ?? dgu(2190, 81115, 10);
        }

        public static string Text2191()
        {
            return dgt[2191] ?? dgu(2191, 81125, 9);
        }

        public static string Text2192()
        {
            return dgt[2192] ?? dgu(2192, 81134, 4);
        }

        public static string Text2193()
        {
            return dgt[2193] ?? dgu(2193, 81138, 5);
        }

        public static string Text2194()
        {
            return dgt[2194] ?? dgu(2194, 81143, 10);
        }

        public static string Text2195()
        {
            return dgt[2195] ?? dgu(2195, 81153, 11);
        }

        public static string Text2196()
        {
            // 81164 + 13 = 81177 for Text2197.
            return dgt[2196] ?? dgu(2196, 81164, 13);
        }

        public static string Text2197()
        {
            return dgt[2197] ?? dgu(2197, 81177, 6);
        }

        public static string Text2198()
        {
            return dgt[2198] ?? dgu(2198, 81183, 13);
        }

        public static string Text2199()
        {
            return dgt[2199] ?? dgu(2199, 81196, 9);
        }

        public static string Text2200()
        {
            return dgt[2200] ?? dgu(2200, 81205, 12);
        }

        public static string Text2201()
        {
            return dgt[2201] ?? dgu(2201, 81217, 11);
        }

        public static string Text2202()
        {
            return dgt[2202] ?? dgu(2202, 81228, 9);
        }

        public static string Text2203()
        {
            return dgt[2203] ?? dgu(2203, 81237, 13);
        }

        public static string Text2204()
        {
            return dgt[2204] ?? dgu(2204, 81250, 4);
        }

        public static string Text2205()
        {
            // 81254 + 7 = 81261 for Text2206.
            return dgt[2205] ?? dgu(2205, 81254, 7);
        }

        public static string Text2206()
        {
            return dgt[2206] ?? dgu(2206, 81261, 7);
        }

        public static string Text2207()
        {
            return dgt[2207] ?? dgu(2207, 81268, 10);
        }

        public static string Text2208()
        {
            return dgt[2208] ?? dgu(2208, 81278, 28);
        }

        public static string Text2209()
        {
            return dgt[2209] ?? dgu(2209, 81306, 17);
        }

        public static string Text2210()
        {
            return dgt[2210] ?? dgu(2210, 81323, 16);
        }

        public static string Text2211()
        {
            return dgt[2211] ?? dgu(2211, 81339, 74);
        }

        public static string Text2212()
        {
            return dgt[2212] ?? dgu(2212, 81413, 17);
        }

        public static string Text2213()
        {
            // 81430 + 76 = 81506, the second argument of Text2214.
            return dgt[2213] ?? dgu(2213, 81430, 76);
        }

        public static string Text2214()
        {
            return dgt[2214] ?? dgu(2214, 81506, 17);
        }

        public static string Text2215()
        {
            // 81523 + 70 = 81593 for Text2216.
            return dgt[2215] ?? dgu(2215, 81523, 70);
        }

        public static string Text2216()
        {
            return dgt[2216] ?? dgu(2216, 81593, 15);
        }

        public static string Text2217()
        {
            return dgt[2217] ?? dgu(2217, 81608, 43);
        }

        public static string Text2218()
        {
            return dgt[2218] ?? dgu(2218, 81651, 3);
        }

        public static string Text2219()
        {
            return dgt[2219] ?? dgu(2219, 81654, 5);
        }

        public static string Text2220()
        {
            return dgt[2220] ?? dgu(2220, 81659, 9);
        }

        public static string Text2221()
        {
            return dgt[2221] ?? dgu(2221, 81668, 4);
        }

        public static string Text2222()
        {
            return dgt[2222] ?? dgu(2222, 81672, 6);
        }

        public static string Text2223()
        {
            return dgt[2223] ?? dgu(2223, 81678, 6);
        }

        public static string Text2224()
        {
            return dgt[2224] ?? dgu(2224, 81684, 16);
        }

        public static string Text2225()
        {
            return dgt[2225] ?? dgu(2225, 81700, 17);
        }

        public static string Text2226()
        {
            return dgt[2226] ?? dgu(2226, 81717, 12);
        }

        public static string Text2227()
        {
            return dgt[2227] ?? dgu(2227, 81729, 20);
        }

        public static string Text2228()
        {
            return dgt[2228] ?? dgu(2228, 81749, 6);
        }

        public static string Text2229()
        {
            return dgt[2229] ?? dgu(2229, 81755, 26);
        }

        /// <summary>
        /// Text2229 and Text2230 both pass 26: 81755 to 81781 to 81807.
        /// </summary>
        public static string Text2230()
        {
            return dgt[2230] ?? dgu(2230, 81781, 26);
        }

        public static string Text2231()
        {
            return dgt[2231] ?? dgu(2231, 81807, 24);
        }

        public static string Text2232()
        {
            return dgt[2232] ?? dgu(2232, 81831, 11);
        }

        public static string Text2233()
        {
            return dgt[2233] ?? dgu(2233, 81842, 17);
        }

        public static string Text2234()
        {
            return dgt[2234] ?? dgu(2234, 81859, 4);
        }

        public static string Text2235()
        {
            return dgt[2235] ?? dgu(2235, 81863, 7);
        }

        public static string Text2236()
        {
            return dgt[2236] ?? dgu(2236, 81870, 3);
        }

        public static string Text2237()
        {
            // 81873 + 2 = 81875 for Text2238.
            return dgt[2237] ?? dgu(2237, 81873, 2);
        }

        public static string Text2238()
        {
            return dgt[2238] ?? dgu(2238, 81875, 4);
        }

        public static string Text2239()
        {
            return dgt[2239] ?? dgu(2239, 81879, 4);
        }

        public static string Text2240()
        {
            return dgt[2240] ?? dgu(2240, 81883, 3);
        }

        public static string Text2241()
        {
            return dgt[2241] ?? dgu(2241, 81886, 5);
        }

        public static string Text2242()
        {
            return dgt[2242] ?? dgu(2242, 81891, 4);
        }

        public static string Text2243()
        {
            // 81895 + 27 = 81922 for Text2244.
            return dgt[2243] ?? dgu(2243, 81895, 27);
        }

        public static string Text2244()
        {
            return dgt[2244] ?? dgu(2244, 81922, 23);
        }

        public static string Text2245()
        {
            return dgt[2245] ?? dgu(2245, 81945, 15);
        }

        public static string Text2246()
        {
            return dgt[2246] ?? dgu(2246, 81960, 21);
        }

        public static string Text2247()
        {
            return dgt[2247] ?? dgu(2247, 81981, 3);
        }

        public static string Text2248()
        {
            return dgt[2248] ?? dgu(2248, 81984, 6);
        }

        public static string Text2249()
        {
            return dgt[2249] ?? dgu(2249, 81990, 39);
        }

        public static string Text2250()
        {
            return dgt[2250] ?? dgu(2250, 82029, 5);
        }

        public static string Text2251()
        {
            // 82034 + 55 = 82089 for Text2252.
            return dgt[2251] ?? dgu(2251, 82034, 55);
        }

        public static string Text2252()
        {
            return dgt[2252] ?? dgu(2252, 82089, 15);
        }

        public static string Text2253()
        {
            // 82104 + 63 = 82167 for Text2254.
            return dgt[2253] ?? dgu(2253, 82104, 63);
        }

        public static string Text2254()
        {
            return dgt[2254] ?? dgu(2254, 82167, 15);
        }

        public static string Text2255()
        {
            return dgt[2255] ?? dgu(2255, 82182, 56);
        }

        public static string Text2256()
        {
            return dgt[2256] ?? dgu(2256, 82238, 15);
        }

        /// <summary>
        /// Text2255 and Text2257 both pass 56: 82182 + 56 = 82238 and 82253 + 56 = 82309, each
        /// feeding the accessor right after it.
        /// </summary>
        public static string Text2257()
        {
            return dgt[2257] ?? dgu(2257, 82253, 56);
        }

        public static string Text2258()
        {
            return dgt[2258] ?? dgu(2258, 82309, 3);
        }

        public static string Text2259()
        {
            return dgt[2259] ?? dgu(2259, 82312, 15);
        }

        public static string Text2260()
        {
            return dgt[2260] ?? dgu(2260, 82327, 55);
        }

        public static string Text2261()
        {
            return dgt[2261] ?? dgu(2261, 82382, 4);
        }

        public static string Text2262()
        {
            return dgt[2262] ?? dgu(2262, 82386, 41);
        }

        public static string Text2263()
        {
            return dgt[2263] ?? dgu(2263, 82427, 10);
        }

        public static string Text2264()
        {
            return dgt[2264] ?? dgu(2264, 82437, 11);
        }

        public static string Text2265()
        {
            // 82448 + 45 = 82493 for Text2266.
            return dgt[2265] ?? dgu(2265, 82448, 45);
        }

        public static string Text2266()
        {
            return dgt[2266] ?? dgu(2266, 82493, 4);
        }

        public static string Text2267()
        {
            return dgt[2267] ?? dgu(2267, 82497, 40);
        }

        public static string Text2268()
        {
            return dgt[2268] ?? dgu(2268, 82537, 7);
        }

        public static string Text2269()
        {
            return dgt[2269] ?? dgu(2269, 82544, 4);
        }

        public static string Text2270()
        {
            // 82548 + 2 = 82550 for Text2271.
            return dgt[2270] ?? dgu(2270, 82548, 2);
        }

        public static string Text2271()
        {
            return dgt[2271] ?? dgu(2271, 82550, 27);
        }

        public static string Text2272()
        {
            return dgt[2272] ?? dgu(2272, 82577, 29);
        }

        public static string Text2273()
        {
            return dgt[2273] ?? dgu(2273, 82606, 4);
        }

        public static string Text2274()
        {
            return dgt[2274] ?? dgu(2274, 82610, 5);
        }

        public static string Text2275()
        {
            return dgt[2275] ?? dgu(2275, 82615, 13);
        }

        public static string Text2276()
        {
            // 82628 + 45 = 82673, the second argument of Text2277.
            return dgt[2276] ?? dgu(2276, 82628, 45);
        }

        public static string Text2277()
        {
            // 82673 + 32 = 82705 is where the following entry starts.
            return dgt[2277] ?? dgu(2277, 82673, 32);
        }

        /// <summary>
        /// From here on the names no longer carry the slot number. AliasSeparator uses slot 2278,
        /// one past Text2277, and 82705 + 32 = 82737 is where AttachPrefix starts.
        /// </summary>
        public static string AliasSeparator()
        {
            return dgt[2278] ?? dgu(2278, 82705, 32);
        }

        /// <summary>
        /// AttachPrefix and AttachSuffix use the adjacent slots 2279 and 2280, and their entries
        /// are filled separately. 82737 + 25 = 82762 is AttachSuffix's second argument.
        /// </summary>
        public static string AttachPrefix()
        {
            return dgt[2279] ?? dgu(2279, 82737, 25);
        }

        public static string AttachSuffix()
        {
            return dgt[2280] ?? dgu(2280, 82762, 31);
        }

        /// <summary>
        /// Slot 2281. 82793 + 20 = 82813 for BF.
        /// </summary>
        public static string BA()
        {
            return dgt[2281] ?? dgu(2281, 82793, 20);
        }

        /// <summary>
        /// BF uses slot 2282, and bF, later in this class, uses 2617. C# is case-sensitive, so
        /// these are two members with two entries, and a case slip in a caller silently reads the
        /// other one.
        /// </summary>
        public static string BF()
        {
            return dgt[2282] ?? dgu(2282, 82813, 12);
        }

        public static string BX()
        {
            return dgt[2283] ?? dgu(2283, 82825, 9);
        }

        public static string BY()
        {
            return dgt[2284] ?? dgu(2284, 82834, 16);
        }

        public static string BZ()
        {
            return dgt[2285] ?? dgu(2285, 82850, 23);
        }

        public static string BackupFailed()
        {
            // 82873 + 46 = 82919 for BackupFilePattern.
            return dgt[2286] ?? dgu(2286, 82873, 46);
        }

        /// <summary>
        /// This is the first get-only property: callers write BackupFilePattern with no
        /// parentheses, and BackupFilePattern() does not compile. 82919 + 21 = 82940 for
        /// BackupFolder.
        /// </summary>
        public static string BackupFilePattern
        {
            get { return dgt[2287] ?? dgu(2287, 82919, 21); }
        }

        public static string BackupFolder
        {
            get { return dgt[2288] ?? dgu(2288, 82940, 35); }
        }

        public static string BackupPrepareSql
        {
            // 82975 + 44 = 83019 for Bd.
            get { return dgt[2289] ?? dgu(2289, 82975, 44); }
        }

        public static string Bd()
        {
            return dgt[2290] ?? dgu(2290, 83019, 7);
        }

        public static string Be()
        {
            return dgt[2291] ?? dgu(2291, 83026, 14);
        }

        public static string Bw()
        {
            return dgt[2292] ?? dgu(2292, 83040, 11);
        }

        public static string Bx()
        {
            return dgt[2293] ?? dgu(2293, 83051, 18);
        }

        public static string By()
        {
            return dgt[2294] ?? dgu(2294, 83069, 25);
        }

        public static string Bz()
        {
            return dgt[2295] ?? dgu(2295, 83094, 32);
        }

        /// <summary>
        /// CB uses slot 2296 and Cb uses 2298; the two names differ only in case. 83126 + 34 =
        /// 83160 for CC.
        /// </summary>
        public static string CB()
        {
            return dgt[2296] ?? dgu(2296, 83126, 34);
        }

        public static string CC()
        {
            return dgt[2297] ?? dgu(2297, 83160, 41);
        }

        public static string Cb()
        {
            // 83201 + 43 = 83244 for Cc.
            return dgt[2298] ?? dgu(2298, 83201, 43);
        }

        public static string Cc()
        {
            return dgt[2299] ?? dgu(2299, 83244, 7);
        }

        public static string CheckpointPrefix()
        {
            return dgt[2300] ?? dgu(2300, 83251, 17);
        }

        public static string CheckpointSuffix()
        {
            return dgt[2301] ?? dgu(2301, 83268, 23);
        }

        /// <summary>
        /// ClientConfigurationError is a property, so it is read like a field. 83291 + 27 = 83318
        /// for ClientConnectedToSentinel.
        /// </summary>
        public static string ClientConfigurationError
        {
            get { return dgt[2302] ?? dgu(2302, 83291, 27); }
        }

        public static string ClientConnectedToSentinel
        {
            get { return dgt[2303] ?? dgu(2303, 83318, 18); }
        }

        public static string CloudConnectNotEnabled
        {
            get { return dgt[2304] ?? dgu(2304, 83336, 47); }
        }

        public static string CloudSetupFailed
        {
            get { return dgt[2305] ?? dgu(2305, 83383, 31); }
        }

        public static string CloudSetupSuccessful
        {
            get { return dgt[2306] ?? dgu(2306, 83414, 45); }
        }

        public static string CommentUpdateFailed()
        {
            return dgt[2307] ?? dgu(2307, 83459, 38);
        }

        /// <summary>
        /// CommentsColumn1 to CommentsColumn5 use slots 2308 to 2312 in column order, because none
        /// of the names has a two-digit suffix. 83497 + 34 = 83531 for CommentsColumn2.
        /// </summary>
        public static string CommentsColumn1()
        {
            return dgt[2308] ?? dgu(2308, 83497, 34);
        }

        public static string CommentsColumn2()
        {
            return dgt[2309] ?? dgu(2309, 83531, 41);
        }

        public static string CommentsColumn3()
        {
            return dgt[2310] ?? dgu(2310, 83572, 48);
        }

        public static string CommentsColumn4()
        {
            return dgt[2311] ?? dgu(2311, 83620, 12);
        }

        public static string CommentsColumn5()
        {
            return dgt[2312] ?? dgu(2312, 83632, 19);
        }

        public static string CommentsTable()
        {
            // Slot 2313, right after the five CommentsColumn entries. 83651 + 43 = 83694 for
            // CopyHosts.
            return dgt[2313] ?? dgu(2313, 83651, 43);
        }

        public static string CopyHosts()
        {
            return dgt[2314] ?? dgu(2314, 83694, 7);
        }

        public static string CopyRoutes()
        {
            return dgt[2315] ?? dgu(2315, 83701, 24);
        }

        public static string CopySamples()
        {
            return dgt[2316] ?? dgu(2316, 83725, 46);
        }

        public static string CorruptFileCopyFailed
        {
            get { return dgt[2317] ?? dgu(2317, 83771, 17); }
        }

        public static string CorruptRecordingsFolder
        {
            get { return dgt[2318] ?? dgu(2318, 83788, 44); }
        }

        public static string CorruptedDatabaseSuffix
        {
            // 83832 + 41 = 83873 for CountSamples.
            get { return dgt[2319] ?? dgu(2319, 83832, 41); }
        }

        public static string CountSamples()
        {
            return dgt[2320] ?? dgu(2320, 83873, 42);
        }

        /// <summary>
        /// DJ uses slot 2321, Dj uses 2348 and dJ uses 2637: three members whose names differ only
        /// in case, each with its own entry.
        /// </summary>
        public static string DJ()
        {
            return dgt[2321] ?? dgu(2321, 83915, 11);
        }

        public static string DK()
        {
            return dgt[2322] ?? dgu(2322, 83926, 18);
        }

        public static string DL()
        {
            return dgt[2323] ?? dgu(2323, 83944, 25);
        }

        public static string DM()
        {
            return dgt[2324] ?? dgu(2324, 83969, 32);
        }

        public static string DN()
        {
            return dgt[2325] ?? dgu(2325, 84001, 39);
        }

        public static string DO()
        {
            return dgt[2326] ?? dgu(2326, 84040, 46);
        }

        public static string DP()
        {
            return dgt[2327] ?? dgu(2327, 84086, 10);
        }

        public static string DQ()
        {
            return dgt[2328] ?? dgu(2328, 84096, 17);
        }

        public static string DR()
        {
            return dgt[2329] ?? dgu(2329, 84113, 24);
        }

        public static string DS()
        {
            return dgt[2330] ?? dgu(2330, 84137, 31);
        }

        public static string DT()
        {
            return dgt[2331] ?? dgu(2331, 84168, 38);
        }

        public static string DU()
        {
            return dgt[2332] ?? dgu(2332, 84206, 45);
        }

        public static string DV()
        {
            return dgt[2333] ?? dgu(2333, 84251, 9);
        }

        public static string DW()
        {
            return dgt[2334] ?? dgu(2334, 84260, 16);
        }

        public static string DX()
        {
            return dgt[2335] ?? dgu(2335, 84276, 23);
        }

        public static string DY()
        {
            return dgt[2336] ?? dgu(2336, 84299, 30);
        }

        public static string DZ()
        {
            return dgt[2337] ?? dgu(2337, 84329, 37);
        }

        public static string Da()
        {
            return dgt[2338] ?? dgu(2338, 84366, 43);
        }

        /// <summary>
        /// DatalogFolder is a property. 84409 + 18 = 84427 for DefaultName.
        /// </summary>
        public static string DatalogFolder
        {
            get { return dgt[2339] ?? dgu(2339, 84409, 18); }
        }

        public static string DefaultName
        {
            get { return dgt[2340] ?? dgu(2340, 84427, 10); }
        }

        public static string DeleteHost()
        {
            return dgt[2341] ?? dgu(2341, 84437, 17);
        }

        public static string DeleteSampleRange()
        {
            return dgt[2342] ?? dgu(2342, 84454, 24);
        }

        public static string DeleteSessionPrefix()
        {
            return dgt[2343] ?? dgu(2343, 84478, 31);
        }

        public static string DeleteSessionWhere()
        {
            return dgt[2344] ?? dgu(2344, 84509, 43);
        }

        public static string DescriptionKey()
        {
            return dgt[2345] ?? dgu(2345, 84552, 29);
        }

        /// <summary>
        /// DescriptionParameter is a property at slot 2346, while DescriptionKey is a method at
        /// 2345, so the two need different call syntax. 84581 + 24 = 84605 for Detach.
        /// </summary>
        public static string DescriptionParameter
        {
            get { return dgt[2346] ?? dgu(2346, 84581, 24); }
        }

        public static string Detach()
        {
            return dgt[2347] ?? dgu(2347, 84605, 16);
        }

        public static string Dj()
        {
            return dgt[2348] ?? dgu(2348, 84621, 20);
        }

        public static string Dk()
        {
            return dgt[2349] ?? dgu(2349, 84641, 27);
        }

        public static string Dl()
        {
            return dgt[2350] ?? dgu(2350, 84668, 34);
        }

        public static string Dm()
        {
            return dgt[2351] ?? dgu(2351, 84702, 41);
        }

        public static string Dn()
        {
            return dgt[2352] ?? dgu(2352, 84743, 48);
        }

        public static string DnsParam()
        {
            return dgt[2353] ?? dgu(2353, 84791, 32);
        }

        public static string Do()
        {
            // 84823 + 12 = 84835 for Dp.
            return dgt[2354] ?? dgu(2354, 84823, 12);
        }

        public static string Dp()
        {
            return dgt[2355] ?? dgu(2355, 84835, 19);
        }

        public static string Dq()
        {
            return dgt[2356] ?? dgu(2356, 84854, 26);
        }

        public static string Dr()
        {
            return dgt[2357] ?? dgu(2357, 84880, 33);
        }

        public static string Ds()
        {
            return dgt[2358] ?? dgu(2358, 84913, 40);
        }

        public static string Dt()
        {
            return dgt[2359] ?? dgu(2359, 84953, 47);
        }

        public static string Du()
        {
            return dgt[2360] ?? dgu(2360, 85000, 11);
        }

        public static string Dv()
        {
            return dgt[2361] ?? dgu(2361, 85011, 18);
        }

        public static string Dw()
        {
            return dgt[2362] ?? dgu(2362, 85029, 25);
        }

        public static string Dx()
        {
            return dgt[2363] ?? dgu(2363, 85054, 32);
        }

        public static string Dy()
        {
            return dgt[2364] ?? dgu(2364, 85086, 39);
        }

        public static string Dz()
        {
            // 85125 + 46 = 85171, exactly the second argument that E passes.
            return dgt[2365] ?? dgu(2365, 85125, 46);
        }

        /// <summary>
        /// E uses slot 2366. 85171 + 16 = 85187 for EA.
        /// </summary>
        public static string E()
        {
            return dgt[2366] ?? dgu(2366, 85171, 16);
        }

        public static string EA()
        {
            return dgt[2367] ?? dgu(2367, 85187, 41);
        }

        public static string EB()
        {
            return dgt[2368] ?? dgu(2368, 85228, 48);
        }

        public static string EC()
        {
            return dgt[2369] ?? dgu(2369, 85276, 12);
        }

        public static string ED()
        {
            return dgt[2370] ?? dgu(2370, 85288, 19);
        }

        public static string EE()
        {
            return dgt[2371] ?? dgu(2371, 85307, 26);
        }

        public static string EF()
        {
            return dgt[2372] ?? dgu(2372, 85333, 33);
        }

        public static string EG()
        {
            return dgt[2373] ?? dgu(2373, 85366, 40);
        }

        public static string EH()
        {
            return dgt[2374] ?? dgu(2374, 85406, 47);
        }

        public static string EI()
        {
            return dgt[2375] ?? dgu(2375, 85453, 11);
        }

        public static string EJ()
        {
            return dgt[2376] ?? dgu(2376, 85464, 18);
        }

        public static string EK()
        {
            return dgt[2377] ?? dgu(2377, 85482, 25);
        }

        public static string EL()
        {
            return dgt[2378] ?? dgu(2378, 85507, 32);
        }

        public static string EM()
        {
            return dgt[2379] ?? dgu(2379, 85539, 39);
        }

        public static string EN()
        {
            // 85578 + 46 = 85624 for EO.
            return dgt[2380] ?? dgu(2380, 85578, 46);
        }

        public static string EO()
        {
            return dgt[2381] ?? dgu(2381, 85624, 10);
        }

        public static string EP()
        {
            return dgt[2382] ?? dgu(2382, 85634, 17);
        }

        public static string EQ()
        {
            return dgt[2383] ?? dgu(2383, 85651, 24);
        }

        public static string ER()
        {
            return dgt[2384] ?? dgu(2384, 85675, 31);
        }

        public static string ES()
        {
            return dgt[2385] ?? dgu(2385, 85706, 38);
        }

        public static string ET()
        {
            return dgt[2386] ?? dgu(2386, 85744, 45);
        }

        public static string EU()
        {
            return dgt[2387] ?? dgu(2387, 85789, 9);
        }

        public static string EV()
        {
            return dgt[2388] ?? dgu(2388, 85798, 16);
        }

        public static string EW()
        {
            return dgt[2389] ?? dgu(2389, 85814, 23);
        }

        public static string EX()
        {
            return dgt[2390] ?? dgu(2390, 85837, 30);
        }

        public static string EY()
        {
            return dgt[2391] ?? dgu(2391, 85867, 37);
        }

        public static string EZ()
        {
            return dgt[2392] ?? dgu(2392, 85904, 44);
        }

        public static string Ea()
        {
            return dgt[2393] ?? dgu(2393, 85948, 7);
        }

        public static string Eb()
        {
            return dgt[2394] ?? dgu(2394, 85955, 14);
        }

        public static string Ec()
        {
            return dgt[2395] ?? dgu(2395, 85969, 21);
        }

        public static string Ed()
        {
            return dgt[2396] ?? dgu(2396, 85990, 28);
        }

        public static string Ee()
        {
            return dgt[2397] ?? dgu(2397, 86018, 35);
        }

        public static string Ef()
        {
            return dgt[2398] ?? dgu(2398, 86053, 42);
        }

        public static string Eg()
        {
            return dgt[2399] ?? dgu(2399, 86095, 6);
        }

        public static string Eh()
        {
            return dgt[2400] ?? dgu(2400, 86101, 13);
        }

        public static string Ei()
        {
            return dgt[2401] ?? dgu(2401, 86114, 20);
        }

        public static string Ej()
        {
            return dgt[2402] ?? dgu(2402, 86134, 27);
        }

        public static string Ek()
        {
            return dgt[2403] ?? dgu(2403, 86161, 34);
        }

        public static string El()
        {
            return dgt[2404] ?? dgu(2404, 86195, 41);
        }

        public static string Em()
        {
            return dgt[2405] ?? dgu(2405, 86236, 48);
        }

        public static string En()
        {
            return dgt[2406] ?? dgu(2406, 86284, 12);
        }

        public static string EnabledParam()
        {
            // 86296 + 10 = 86306 for Eo.
            return dgt[2407] ?? dgu(2407, 86296, 10);
        }

        public static string Eo()
        {
            return dgt[2408] ?? dgu(2408, 86306, 19);
        }

        public static string Ep()
        {
            return dgt[2409] ?? dgu(2409, 86325, 26);
        }

        public static string Eq()
        {
            return dgt[2410] ?? dgu(2410, 86351, 33);
        }

        public static string Er()
        {
            return dgt[2411] ?? dgu(2411, 86384, 40);
        }

        public static string Es()
        {
            return dgt[2412] ?? dgu(2412, 86424, 47);
        }

        /// <summary>
        /// EscapedQuote uses slot 2413 and Quote uses 2480. Nothing in this code links the two
        /// entries, and each is filled on its own first call.
        /// </summary>
        public static string EscapedQuote()
        {
            return dgt[2413] ?? dgu(2413, 86471, 25);
        }

        public static string Et()
        {
            return dgt[2414] ?? dgu(2414, 86496, 11);
        }

        public static string Eu()
        {
            return dgt[2415] ?? dgu(2415, 86507, 18);
        }

        public static string Ev()
        {
            return dgt[2416] ?? dgu(2416, 86525, 25);
        }

        public static string EventsColumn1()
        {
            return dgt[2417] ?? dgu(2417, 86550, 33);
        }

        public static string EventsColumn2()
        {
            return dgt[2418] ?? dgu(2418, 86583, 40);
        }

        public static string EventsTable()
        {
            // 86623 + 42 = 86665 for Ew.
            return dgt[2419] ?? dgu(2419, 86623, 42);
        }

        public static string Ew()
        {
            return dgt[2420] ?? dgu(2420, 86665, 32);
        }

        public static string Ex()
        {
            return dgt[2421] ?? dgu(2421, 86697, 39);
        }

        public static string ExceptionColumn()
        {
            return dgt[2422] ?? dgu(2422, 86736, 39);
        }

        public static string ExceptionParseFailed()
        {
            return dgt[2423] ?? dgu(2423, 86775, 33);
        }

        public static string ExceptionStateActive()
        {
            return dgt[2424] ?? dgu(2424, 86808, 21);
        }

        public static string ExceptionStateCleared()
        {
            return dgt[2425] ?? dgu(2425, 86829, 7);
        }

        public static string ExceptionStateKey()
        {
            return dgt[2426] ?? dgu(2426, 86836, 22);
        }

        public static string ExceptionsColumn1()
        {
            return dgt[2427] ?? dgu(2427, 86858, 26);
        }

        public static string ExceptionsColumn2()
        {
            return dgt[2428] ?? dgu(2428, 86884, 33);
        }

        public static string ExceptionsColumn3()
        {
            return dgt[2429] ?? dgu(2429, 86917, 40);
        }

        public static string ExceptionsTable()
        {
            // 86957 + 35 = 86992 for Ey.
            return dgt[2430] ?? dgu(2430, 86957, 35);
        }

        public static string Ey()
        {
            return dgt[2431] ?? dgu(2431, 86992, 46);
        }

        public static string Ez()
        {
            return dgt[2432] ?? dgu(2432, 87038, 10);
        }

        public static string FromParam()
        {
            return dgt[2433] ?? dgu(2433, 87048, 35);
        }

        public static string GZ()
        {
            return dgt[2434] ?? dgu(2434, 87083, 15);
        }

        public static string GapSampleContext()
        {
            return dgt[2435] ?? dgu(2435, 87098, 28);
        }

        public static string HopRouteColumn()
        {
            return dgt[2436] ?? dgu(2436, 87126, 9);
        }

        public static string HostAddressColumn()
        {
            return dgt[2437] ?? dgu(2437, 87135, 16);
        }

        public static string HostDeleted()
        {
            return dgt[2438] ?? dgu(2438, 87151, 29);
        }

        public static string HostMerged()
        {
            return dgt[2439] ?? dgu(2439, 87180, 24);
        }

        public static string HostNotFound()
        {
            return dgt[2440] ?? dgu(2440, 87204, 38);
        }

        public static string HostUpdateNotPersisted()
        {
            return dgt[2441] ?? dgu(2441, 87242, 35);
        }

        public static string HostsColumn1()
        {
            return dgt[2442] ?? dgu(2442, 87277, 21);
        }

        public static string HostsColumn2()
        {
            return dgt[2443] ?? dgu(2443, 87298, 28);
        }

        public static string HostsTable()
        {
            return dgt[2444] ?? dgu(2444, 87326, 30);
        }

        public static string IdColumn()
        {
            return dgt[2445] ?? dgu(2445, 87356, 24);
        }

        public static string IdParam()
        {
            return dgt[2446] ?? dgu(2446, 87380, 9);
        }

        public static string InsertSequence()
        {
            return dgt[2447] ?? dgu(2447, 87389, 36);
        }

        /// <summary>
        /// InsertSessionSql is a property. 87425 + 21 = 87446 for InvalidHop.
        /// </summary>
        public static string InsertSessionSql
        {
            get { return dgt[2448] ?? dgu(2448, 87425, 21); }
        }

        public static string InvalidHop()
        {
            return dgt[2449] ?? dgu(2449, 87446, 39);
        }

        public static string JsonStart()
        {
            return dgt[2450] ?? dgu(2450, 87485, 22);
        }

        public static string Jv()
        {
            return dgt[2451] ?? dgu(2451, 87507, 17);
        }

        /// <summary>
        /// KA uses slot 2452 and kA uses 2702, so they are separate entries. 87524 + 40 = 87564 for
        /// KeyColumn.
        /// </summary>
        public static string KA()
        {
            return dgt[2452] ?? dgu(2452, 87524, 40);
        }

        public static string KeyColumn()
        {
            return dgt[2453] ?? dgu(2453, 87564, 32);
        }

        public static string LockPrefix()
        {
            return dgt[2454] ?? dgu(2454, 87596, 16);
        }

        public static string MagNotConnected
        {
            // 87612 + 36 = 87648 for MagnetoClientUnavailable.
            get { return dgt[2455] ?? dgu(2455, 87612, 36); }
        }

        public static string MagnetoClientUnavailable
        {
            get { return dgt[2456] ?? dgu(2456, 87648, 14); }
        }

        public static string MainDatabase()
        {
            return dgt[2457] ?? dgu(2457, 87662, 39);
        }

        public static string MainSchemaName
        {
            get { return dgt[2458] ?? dgu(2458, 87701, 29); }
        }

        public static string MaxCommentId()
        {
            return dgt[2459] ?? dgu(2459, 87730, 37);
        }

        public static string MaxHostId()
        {
            return dgt[2460] ?? dgu(2460, 87767, 24);
        }

        public static string MaxRouteId()
        {
            return dgt[2461] ?? dgu(2461, 87791, 41);
        }

        public static string MaxSampleId()
        {
            return dgt[2462] ?? dgu(2462, 87832, 20);
        }

        public static string MemoryDatabasePrefix
        {
            // 87852 + 38 = 87890 for MergeHost.
            get { return dgt[2463] ?? dgu(2463, 87852, 38); }
        }

        public static string MergeHost()
        {
            return dgt[2464] ?? dgu(2464, 87890, 12);
        }

        public static string Message()
        {
            return dgt[2465] ?? dgu(2465, 87902, 24);
        }

        public static string MetadataColumn1()
        {
            return dgt[2466] ?? dgu(2466, 87926, 33);
        }

        public static string MetadataKeyColumn()
        {
            return dgt[2467] ?? dgu(2467, 87959, 6);
        }

        public static string MetadataTable()
        {
            return dgt[2468] ?? dgu(2468, 87965, 42);
        }

        /// <summary>
        /// ModeParam is a method at slot 2469, and 88007 + 16 = 88023 starts ModeParameter, a
        /// property at 2470. The two names need different call syntax.
        /// </summary>
        public static string ModeParam()
        {
            return dgt[2469] ?? dgu(2469, 88007, 16);
        }

        public static string ModeParameter
        {
            get { return dgt[2470] ?? dgu(2470, 88023, 30); }
        }

        public static string NameParam()
        {
            return dgt[2471] ?? dgu(2471, 88053, 31);
        }

        public static string NotificationTitle()
        {
            return dgt[2472] ?? dgu(2472, 88084, 48);
        }

        /// <summary>
        /// P uses slot 2473 and p uses 2746. 88132 + 7 = 88139 for PersistenceModeParameter.
        /// </summary>
        public static string P()
        {
            return dgt[2473] ?? dgu(2473, 88132, 7);
        }

        public static string PersistenceModeParameter
        {
            get { return dgt[2474] ?? dgu(2474, 88139, 45); }
        }

        public static string PersistenceParam()
        {
            return dgt[2475] ?? dgu(2475, 88184, 17);
        }

        public static string PollKey()
        {
            return dgt[2476] ?? dgu(2476, 88201, 32);
        }

        public static string PollTicksKey
        {
            // 88233 + 33 = 88266 for ProfileNameKey.
            get { return dgt[2477] ?? dgu(2477, 88233, 33); }
        }

        public static string ProfileNameKey
        {
            get { return dgt[2478] ?? dgu(2478, 88266, 23); }
        }

        public static string ProfileParam()
        {
            return dgt[2479] ?? dgu(2479, 88289, 18);
        }

        public static string Quote()
        {
            return dgt[2480] ?? dgu(2480, 88307, 33);
        }

        /// <summary>
        /// RF uses slot 2481 and Rf uses 2488. 88340 + 38 = 88378 for RG.
        /// </summary>
        public static string RF()
        {
            return dgt[2481] ?? dgu(2481, 88340, 38);
        }

        public static string RG()
        {
            return dgt[2482] ?? dgu(2482, 88378, 45);
        }

        public static string Re()
        {
            return dgt[2483] ?? dgu(2483, 88423, 40);
        }

        public static string RemoteMarker()
        {
            return dgt[2484] ?? dgu(2484, 88463, 16);
        }

        public static string RemoveRangeNotPersisted()
        {
            return dgt[2485] ?? dgu(2485, 88479, 20);
        }

        public static string ResetSequence()
        {
            return dgt[2486] ?? dgu(2486, 88499, 12);
        }

        public static string RetryKey()
        {
            return dgt[2487] ?? dgu(2487, 88511, 18);
        }

        public static string Rf()
        {
            // 88529 + 47 = 88576 for RouteCachedContext.
            return dgt[2488] ?? dgu(2488, 88529, 47);
        }

        public static string RouteCachedContext()
        {
            return dgt[2489] ?? dgu(2489, 88576, 44);
        }

        public static string RouteHopsColumn1()
        {
            return dgt[2490] ?? dgu(2490, 88620, 39);
        }

        public static string RouteHopsColumn2()
        {
            return dgt[2491] ?? dgu(2491, 88659, 46);
        }

        public static string RouteHopsContext()
        {
            return dgt[2492] ?? dgu(2492, 88705, 13);
        }

        public static string RouteHopsTable()
        {
            return dgt[2493] ?? dgu(2493, 88718, 48);
        }

        public static string RouteIdColumn()
        {
            return dgt[2494] ?? dgu(2494, 88766, 15);
        }

        public static string RouteLoadedContext()
        {
            return dgt[2495] ?? dgu(2495, 88781, 34);
        }

        public static string RouteMissing()
        {
            return dgt[2496] ?? dgu(2496, 88815, 33);
        }

        public static string RouteNotSaved()
        {
            return dgt[2497] ?? dgu(2497, 88848, 35);
        }

        public static string RouteSessionColumn()
        {
            return dgt[2498] ?? dgu(2498, 88883, 28);
        }

        public static string RouteWithoutHops()
        {
            return dgt[2499] ?? dgu(2499, 88911, 32);
        }

        public static string RoutesColumn1()
        {
            return dgt[2500] ?? dgu(2500, 88943, 38);
        }

        public static string RoutesColumn2()
        {
            return dgt[2501] ?? dgu(2501, 88981, 45);
        }

        public static string RoutesColumn3()
        {
            return dgt[2502] ?? dgu(2502, 89026, 9);
        }

        public static string RoutesColumn4()
        {
            return dgt[2503] ?? dgu(2503, 89035, 16);
        }

        public static string RoutesColumn5()
        {
            return dgt[2504] ?? dgu(2504, 89051, 23);
        }

        public static string RoutesTable()
        {
            return dgt[2505] ?? dgu(2505, 89074, 47);
        }

        public static string SampleContext()
        {
            return dgt[2506] ?? dgu(2506, 89121, 46);
        }

        public static string SampleLimitNotPersisted()
        {
            return dgt[2507] ?? dgu(2507, 89167, 19);
        }

        public static string SampleTimeColumn()
        {
            return dgt[2508] ?? dgu(2508, 89186, 28);
        }

        public static string SamplesColumn2()
        {
            return dgt[2509] ?? dgu(2509, 89214, 24);
        }

        public static string SamplesColumn3()
        {
            return dgt[2510] ?? dgu(2510, 89238, 31);
        }

        public static string SamplesTable()
        {
            return dgt[2511] ?? dgu(2511, 89269, 26);
        }

        public static string SelectHosts()
        {
            return dgt[2512] ?? dgu(2512, 89295, 10);
        }

        /// <summary>
        /// SelectLatestSessionSql is a property. 89305 + 7 = 89312 for SelectOldestException.
        /// </summary>
        public static string SelectLatestSessionSql
        {
            get { return dgt[2513] ?? dgu(2513, 89305, 7); }
        }

        public static string SelectOldestException()
        {
            return dgt[2514] ?? dgu(2514, 89312, 17);
        }

        public static string SelectRouteById()
        {
            return dgt[2515] ?? dgu(2515, 89329, 22);
        }

        public static string SelectRouteCount()
        {
            return dgt[2516] ?? dgu(2516, 89351, 31);
        }

        public static string SelectRouteHops()
        {
            return dgt[2517] ?? dgu(2517, 89382, 28);
        }

        public static string SelectRouteInfo()
        {
            return dgt[2518] ?? dgu(2518, 89410, 16);
        }

        public static string SelectRoutes()
        {
            return dgt[2519] ?? dgu(2519, 89426, 27);
        }

        public static string SelectRoutesLimited()
        {
            return dgt[2520] ?? dgu(2520, 89453, 23);
        }

        public static string SelectSampleAfter()
        {
            return dgt[2521] ?? dgu(2521, 89476, 21);
        }

        /// <summary>
        /// SelectSampleRangeSql is a property. 89497 + 7 = 89504 for SelectSchemaVersion.
        /// </summary>
        public static string SelectSampleRangeSql
        {
            get { return dgt[2522] ?? dgu(2522, 89497, 7); }
        }

        public static string SelectSchemaVersion()
        {
            return dgt[2523] ?? dgu(2523, 89504, 19);
        }

        public static string SelectSequence()
        {
            return dgt[2524] ?? dgu(2524, 89523, 18);
        }

        public static string SelectSession()
        {
            return dgt[2525] ?? dgu(2525, 89541, 25);
        }

        public static string SelectSessionById()
        {
            return dgt[2526] ?? dgu(2526, 89566, 8);
        }

        public static string SelectSessionHosts()
        {
            return dgt[2527] ?? dgu(2527, 89574, 30);
        }

        public static string SelectSessionRoutesLimited()
        {
            return dgt[2528] ?? dgu(2528, 89604, 43);
        }

        public static string SelectTargetHost()
        {
            return dgt[2529] ?? dgu(2529, 89647, 27);
        }

        public static string SequenceParam()
        {
            return dgt[2530] ?? dgu(2530, 89674, 15);
        }

        public static string SessionFileMissing()
        {
            return dgt[2531] ?? dgu(2531, 89689, 41);
        }

        public static string SessionIdColumn()
        {
            return dgt[2532] ?? dgu(2532, 89730, 44);
        }

        /// <summary>
        /// SessionIdParam is a method at slot 2533. 89774 + 29 = 89803 is where SessionIdParameter,
        /// a property, starts.
        /// </summary>
        public static string SessionIdParam()
        {
            return dgt[2533] ?? dgu(2533, 89774, 29);
        }

        public static string SessionIdParameter
        {
            get { return dgt[2534] ?? dgu(2534, 89803, 43); }
        }

        public static string SessionInUse()
        {
            return dgt[2535] ?? dgu(2535, 89846, 17);
        }

        public static string SessionKey()
        {
            return dgt[2536] ?? dgu(2536, 89863, 41);
        }

        public static string SessionNameParam()
        {
            return dgt[2537] ?? dgu(2537, 89904, 8);
        }

        public static string SessionParam()
        {
            return dgt[2538] ?? dgu(2538, 89912, 22);
        }

        public static string SessionsColumn1()
        {
            return dgt[2539] ?? dgu(2539, 89934, 24);
        }

        /// <summary>
        /// Slots follow the text of the names rather than the column numbers: SessionsColumn1 is
        /// 2539, SessionsColumn10 to SessionsColumn13 are 2540 to 2543, and SessionsColumn2 only
        /// comes at 2544.
        /// </summary>
        public static string SessionsColumn10()
        {
            return dgt[2540] ?? dgu(2540, 89958, 16);
        }

        public static string SessionsColumn11()
        {
            return dgt[2541] ?? dgu(2541, 89974, 23);
        }

        public static string SessionsColumn12()
        {
            return dgt[2542] ?? dgu(2542, 89997, 30);
        }

        public static string SessionsColumn13()
        {
            return dgt[2543] ?? dgu(2543, 90027, 37);
        }

        public static string SessionsColumn2()
        {
            // Slot 2544, which comes after SessionsColumn13 at 2543. 90064 + 31 = 90095 for
            // SessionsColumn3.
            return dgt[2544] ?? dgu(2544, 90064, 31);
        }

        public static string SessionsColumn3()
        {
            return dgt[2545] ?? dgu(2545, 90095, 38);
        }

        public static string SessionsColumn4()
        {
            return dgt[2546] ?? dgu(2546, 90133, 45);
        }

        public static string SessionsColumn5()
        {
            return dgt[2547] ?? dgu(2547, 90178, 9);
        }

        public static string SessionsColumn6()
        {
            return dgt[2548] ?? dgu(2548, 90187, 16);
        }

        public static string SessionsColumn7()
        {
            return dgt[2549] ?? dgu(2549, 90203, 23);
        }

        public static string SessionsColumn8()
        {
            return dgt[2550] ?? dgu(2550, 90226, 30);
        }

        public static string SessionsColumn9()
        {
            return dgt[2551] ?? dgu(2551, 90256, 37);
        }

        /// <summary>
        /// SessionsDatabaseFile is a property. 90293 + 12 = 90305 for SessionsTable.
        /// </summary>
        public static string SessionsDatabaseFile
        {
            get { return dgt[2552] ?? dgu(2552, 90293, 12); }
        }

        public static string SessionsTable()
        {
            return dgt[2553] ?? dgu(2553, 90305, 33);
        }

        public static string SettingValueFormat()
        {
            return dgt[2554] ?? dgu(2554, 90338, 40);
        }

        public static string SettingsColumn1()
        {
            return dgt[2555] ?? dgu(2555, 90378, 25);
        }

        public static string SettingsColumn2()
        {
            return dgt[2556] ?? dgu(2556, 90403, 32);
        }

        public static string SettingsTable()
        {
            // 90435 + 34 = 90469 for SettingsTypeMismatch.
            return dgt[2557] ?? dgu(2557, 90435, 34);
        }

        public static string SettingsTypeMismatch()
        {
            return dgt[2558] ?? dgu(2558, 90469, 9);
        }

        /// <summary>
        /// SnapshotKeyParameter is a property. 90478 + 33 = 90511 for StateColumn1.
        /// </summary>
        public static string SnapshotKeyParameter
        {
            get { return dgt[2559] ?? dgu(2559, 90478, 33); }
        }

        public static string StateColumn1()
        {
            return dgt[2560] ?? dgu(2560, 90511, 38);
        }

        public static string StateColumn2()
        {
            return dgt[2561] ?? dgu(2561, 90549, 45);
        }

        public static string StateKeyColumn()
        {
            return dgt[2562] ?? dgu(2562, 90594, 11);
        }

        public static string StateParameter
        {
            get { return dgt[2563] ?? dgu(2563, 90605, 38); }
        }

        public static string StateSessionColumn()
        {
            return dgt[2564] ?? dgu(2564, 90643, 16);
        }

        public static string StateTable()
        {
            return dgt[2565] ?? dgu(2565, 90659, 47);
        }

        public static string StatisticsColumn1()
        {
            return dgt[2566] ?? dgu(2566, 90706, 46);
        }

        /// <summary>
        /// As with the sessions columns, StatisticsColumn10 is at slot 2567, between
        /// StatisticsColumn1 at 2566 and StatisticsColumn2 at 2568. 90752 + 38 = 90790.
        /// </summary>
        public static string StatisticsColumn10()
        {
            return dgt[2567] ?? dgu(2567, 90752, 38);
        }

        public static string StatisticsColumn2()
        {
            return dgt[2568] ?? dgu(2568, 90790, 10);
        }

        public static string StatisticsColumn3()
        {
            return dgt[2569] ?? dgu(2569, 90800, 17);
        }

        public static string StatisticsColumn4()
        {
            return dgt[2570] ?? dgu(2570, 90817, 24);
        }

        public static string StatisticsColumn5()
        {
            return dgt[2571] ?? dgu(2571, 90841, 31);
        }

        public static string StatisticsColumn6()
        {
            return dgt[2572] ?? dgu(2572, 90872, 38);
        }

        public static string StatisticsColumn7()
        {
            return dgt[2573] ?? dgu(2573, 90910, 45);
        }

        public static string StatisticsColumn8()
        {
            return dgt[2574] ?? dgu(2574, 90955, 9);
        }

        public static string StatisticsColumn9()
        {
            return dgt[2575] ?? dgu(2575, 90964, 16);
        }

        public static string StatisticsKeyColumn()
        {
            return dgt[2576] ?? dgu(2576, 90980, 19);
        }

        public static string StatisticsSessionColumn()
        {
            return dgt[2577] ?? dgu(2577, 90999, 24);
        }

        public static string StatisticsTable()
        {
            // 91023 + 12 = 91035 for StatusKey.
            return dgt[2578] ?? dgu(2578, 91023, 12);
        }

        public static string StatusKey()
        {
            return dgt[2579] ?? dgu(2579, 91035, 14);
        }

        public static string StoreUnavailable()
        {
            return dgt[2580] ?? dgu(2580, 91049, 25);
        }

        public static string SummaryParam()
        {
            return dgt[2581] ?? dgu(2581, 91074, 6);
        }

        public static string TargetHostMissing()
        {
            return dgt[2582] ?? dgu(2582, 91080, 21);
        }

        public static string TargetParam()
        {
            return dgt[2583] ?? dgu(2583, 91101, 7);
        }

        public static string TestNotificationMessage()
        {
            return dgt[2584] ?? dgu(2584, 91108, 25);
        }

        public static string TestNotificationRedIconMessage()
        {
            return dgt[2585] ?? dgu(2585, 91133, 27);
        }

        public static string TestNotificationStubbed()
        {
            return dgt[2586] ?? dgu(2586, 91160, 10);
        }

        public static string TestNotificationTestSuccessful()
        {
            return dgt[2587] ?? dgu(2587, 91170, 34);
        }

        public static string TestNotificationTitle()
        {
            return dgt[2588] ?? dgu(2588, 91204, 36);
        }

        public static string TimeParam()
        {
            return dgt[2589] ?? dgu(2589, 91240, 43);
        }

        /// <summary>
        /// TimeoutTicksKey is a property. 91283 + 20 = 91303 for ToParam.
        /// </summary>
        public static string TimeoutTicksKey
        {
            get { return dgt[2590] ?? dgu(2590, 91283, 20); }
        }

        public static string ToParam()
        {
            return dgt[2591] ?? dgu(2591, 91303, 34);
        }

        public static string TraceDateTimeNotUtc()
        {
            return dgt[2592] ?? dgu(2592, 91337, 15);
        }

        public static string TypeID()
        {
            return dgt[2593] ?? dgu(2593, 91352, 6);
        }

        public static string TypeName()
        {
            return dgt[2594] ?? dgu(2594, 91358, 37);
        }

        public static string UpdateDns()
        {
            return dgt[2595] ?? dgu(2595, 91395, 13);
        }

        public static string UpdateEnabled()
        {
            return dgt[2596] ?? dgu(2596, 91408, 34);
        }

        public static string UpdateEventsSessionSql
        {
            get { return dgt[2597] ?? dgu(2597, 91442, 41); }
        }

        public static string UpdatePersistence()
        {
            return dgt[2598] ?? dgu(2598, 91483, 41);
        }

        public static string UpdateSampleLimit()
        {
            return dgt[2599] ?? dgu(2599, 91524, 47);
        }

        public static string UpdateSamplesSessionSql
        {
            get { return dgt[2600] ?? dgu(2600, 91571, 25); }
        }

        public static string UpdateSequence()
        {
            return dgt[2601] ?? dgu(2601, 91596, 39);
        }

        public static string UpdateSessionIdSql
        {
            get { return dgt[2602] ?? dgu(2602, 91635, 31); }
        }

        public static string UpdateSessionInfo()
        {
            return dgt[2603] ?? dgu(2603, 91666, 23);
        }

        public static string UpdateSessionSql
        {
            get { return dgt[2604] ?? dgu(2604, 91689, 24); }
        }

        /// <summary>
        /// UpdateSnapshotKeySqlPrefix and UpdateSnapshotKeySqlSuffix are adjacent properties at
        /// slots 2605 and 2606: 91713 + 32 = 91745, and 91745 + 38 = 91783.
        /// </summary>
        public static string UpdateSnapshotKeySqlPrefix
        {
            get { return dgt[2605] ?? dgu(2605, 91713, 32); }
        }

        public static string UpdateSnapshotKeySqlSuffix
        {
            get { return dgt[2606] ?? dgu(2606, 91745, 38); }
        }

        public static string UpdateTargetHost()
        {
            return dgt[2607] ?? dgu(2607, 91783, 48);
        }

        public static string UpgradeSchema1001()
        {
            // 91831 + 7 = 91838 for ValueParam.
            return dgt[2608] ?? dgu(2608, 91831, 7);
        }

        public static string ValueParam()
        {
            return dgt[2609] ?? dgu(2609, 91838, 39);
        }

        /// <summary>
        /// WriterThreadName is a property. 91877 + 8 = 91885 for aE.
        /// </summary>
        public static string WriterThreadName
        {
            get { return dgt[2610] ?? dgu(2610, 91877, 8); }
        }

        /// <summary>
        /// aE uses slot 2611. 91885 + 7 = 91892 for aK.
        /// </summary>
        public static string aE()
        {
            return dgt[2611] ?? dgu(2611, 91885, 7);
        }

        public static string aK()
        {
            return dgt[2612] ?? dgu(2612, 91892, 6);
        }

        public static string ac()
        {
            return dgt[2613] ?? dgu(2613, 91898, 45);
        }

        public static string bA()
        {
            return dgt[2614] ?? dgu(2614, 91943, 29);
        }

        public static string bB()
        {
            return dgt[2615] ?? dgu(2615, 91972, 36);
        }

        public static string bC()
        {
            return dgt[2616] ?? dgu(2616, 92008, 43);
        }

        /// <summary>
        /// bF uses slot 2617, distinct from BF at 2282. 92051 + 21 = 92072 for bG.
        /// </summary>
        public static string bF()
        {
            return dgt[2617] ?? dgu(2617, 92051, 21);
        }

        public static string bG()
        {
            return dgt[2618] ?? dgu(2618, 92072, 28);
        }

        public static string bH()
        {
            return dgt[2619] ?? dgu(2619, 92100, 35);
        }

        public static string bI()
        {
            return dgt[2620] ?? dgu(2620, 92135, 42);
        }

        public static string ba()
        {
            return dgt[2621] ?? dgu(2621, 92177, 38);
        }

        public static string bb()
        {
            return dgt[2622] ?? dgu(2622, 92215, 45);
        }

        public static string bf()
        {
            return dgt[2623] ?? dgu(2623, 92260, 30);
        }

        public static string bg()
        {
            return dgt[2624] ?? dgu(2624, 92290, 37);
        }

        public static string bh()
        {
            return dgt[2625] ?? dgu(2625, 92327, 44);
        }

        public static string ch()
        {
            // 92371 + 8 = 92379 for cx.
            return dgt[2626] ?? dgu(2626, 92371, 8);
        }

        public static string cx()
        {
            return dgt[2627] ?? dgu(2627, 92379, 34);
        }

        public static string dA()
        {
            return dgt[2628] ?? dgu(2628, 92413, 43);
        }

        public static string dB()
        {
            return dgt[2629] ?? dgu(2629, 92456, 7);
        }

        public static string dC()
        {
            return dgt[2630] ?? dgu(2630, 92463, 14);
        }

        public static string dD()
        {
            return dgt[2631] ?? dgu(2631, 92477, 21);
        }

        public static string dE()
        {
            return dgt[2632] ?? dgu(2632, 92498, 28);
        }

        public static string dF()
        {
            return dgt[2633] ?? dgu(2633, 92526, 35);
        }

        public static string dG()
        {
            return dgt[2634] ?? dgu(2634, 92561, 42);
        }

        public static string dH()
        {
            return dgt[2635] ?? dgu(2635, 92603, 6);
        }

        public static string dI()
        {
            return dgt[2636] ?? dgu(2636, 92609, 13);
        }

        public static string dJ()
        {
            return dgt[2637] ?? dgu(2637, 92622, 20);
        }

        public static string dK()
        {
            return dgt[2638] ?? dgu(2638, 92642, 27);
        }

        public static string dL()
        {
            return dgt[2639] ?? dgu(2639, 92669, 34);
        }

        public static string dM()
        {
            return dgt[2640] ?? dgu(2640, 92703, 41);
        }

        public static string dN()
        {
            return dgt[2641] ?? dgu(2641, 92744, 48);
        }

        public static string dO()
        {
            return dgt[2642] ?? dgu(2642, 92792, 12);
        }

        public static string dP()
        {
            return dgt[2643] ?? dgu(2643, 92804, 19);
        }

        public static string dQ()
        {
            return dgt[2644] ?? dgu(2644, 92823, 26);
        }

        public static string dR()
        {
            return dgt[2645] ?? dgu(2645, 92849, 33);
        }

        public static string dS()
        {
            return dgt[2646] ?? dgu(2646, 92882, 40);
        }

        public static string dT()
        {
            return dgt[2647] ?? dgu(2647, 92922, 47);
        }

        /// <summary>
        /// dU uses slot 2648 and DU uses 2332. 92969 + 11 = 92980 for dV.
        /// </summary>
        public static string dU()
        {
            return dgt[2648] ?? dgu(2648, 92969, 11);
        }

        public static string dV()
        {
            return dgt[2649] ?? dgu(2649, 92980, 18);
        }

        public static string dW()
        {
            return dgt[2650] ?? dgu(2650, 92998, 25);
        }

        public static string dX()
        {
            return dgt[2651] ?? dgu(2651, 93023, 32);
        }

        public static string dY()
        {
            return dgt[2652] ?? dgu(2652, 93055, 39);
        }

        public static string dZ()
        {
            return dgt[2653] ?? dgu(2653, 93094, 46);
        }

        public static string da()
        {
            return dgt[2654] ?? dgu(2654, 93140, 9);
        }

        public static string db()
        {
            return dgt[2655] ?? dgu(2655, 93149, 16);
        }

        public static string dc()
        {
            return dgt[2656] ?? dgu(2656, 93165, 23);
        }

        public static string dd()
        {
            return dgt[2657] ?? dgu(2657, 93188, 30);
        }

        public static string de()
        {
            return dgt[2658] ?? dgu(2658, 93218, 37);
        }

        public static string df()
        {
            return dgt[2659] ?? dgu(2659, 93255, 44);
        }

        public static string dg()
        {
            return dgt[2660] ?? dgu(2660, 93299, 8);
        }

        public static string dh()
        {
            return dgt[2661] ?? dgu(2661, 93307, 15);
        }

        public static string di()
        {
            return dgt[2662] ?? dgu(2662, 93322, 22);
        }

        public static string dj()
        {
            return dgt[2663] ?? dgu(2663, 93344, 29);
        }

        public static string dk()
        {
            return dgt[2664] ?? dgu(2664, 93373, 36);
        }

        public static string dl()
        {
            return dgt[2665] ?? dgu(2665, 93409, 43);
        }

        public static string dm()
        {
            return dgt[2666] ?? dgu(2666, 93452, 7);
        }

        public static string dn()
        {
            return dgt[2667] ?? dgu(2667, 93459, 14);
        }

        public static string @do()
        {
            return dgt[2668] ?? dgu(2668, 93473, 39);
        }

        public static string dp()
        {
            return dgt[2669] ?? dgu(2669, 93512, 28);
        }

        public static string dq()
        {
            return dgt[2670] ?? dgu(2670, 93540, 35);
        }

        public static string dr()
        {
            return dgt[2671] ?? dgu(2671, 93575, 42);
        }

        public static string ds()
        {
            return dgt[2672] ?? dgu(2672, 93617, 6);
        }

        public static string dt()
        {
            return dgt[2673] ?? dgu(2673, 93623, 13);
        }

        public static string du()
        {
            return dgt[2674] ?? dgu(2674, 93636, 20);
        }

        public static string dv()
        {
            return dgt[2675] ?? dgu(2675, 93656, 27);
        }

        public static string dw()
        {
            return dgt[2676] ?? dgu(2676, 93683, 34);
        }

        public static string dx()
        {
            return dgt[2677] ?? dgu(2677, 93717, 41);
        }

        public static string dy()
        {
            return dgt[2678] ?? dgu(2678, 93758, 48);
        }

        public static string dz()
        {
            // 93806 + 12 = 93818 for eA.
            return dgt[2679] ?? dgu(2679, 93806, 12);
        }

        public static string eA()
        {
            return dgt[2680] ?? dgu(2680, 93818, 7);
        }

        public static string eB()
        {
            return dgt[2681] ?? dgu(2681, 93825, 14);
        }

        public static string eC()
        {
            return dgt[2682] ?? dgu(2682, 93839, 21);
        }

        public static string ea()
        {
            return dgt[2683] ?? dgu(2683, 93860, 16);
        }

        public static string eb()
        {
            return dgt[2684] ?? dgu(2684, 93876, 23);
        }

        public static string ec()
        {
            return dgt[2685] ?? dgu(2685, 93899, 30);
        }

        public static string fO()
        {
            // 93929 + 26 = 93955 for fR.
            return dgt[2686] ?? dgu(2686, 93929, 26);
        }

        public static string fR()
        {
            return dgt[2687] ?? dgu(2687, 93955, 47);
        }

        public static string fS()
        {
            return dgt[2688] ?? dgu(2688, 94002, 11);
        }

        public static string fq()
        {
            return dgt[2689] ?? dgu(2689, 94013, 6);
        }

        public static string fr()
        {
            return dgt[2690] ?? dgu(2690, 94019, 13);
        }

        public static string fs()
        {
            return dgt[2691] ?? dgu(2691, 94032, 20);
        }

        public static string hz()
        {
            // 94052 + 40 = 94092 for iK.
            return dgt[2692] ?? dgu(2692, 94052, 40);
        }

        public static string iK()
        {
            return dgt[2693] ?? dgu(2693, 94092, 19);
        }

        public static string iL()
        {
            return dgt[2694] ?? dgu(2694, 94111, 26);
        }

        public static string ij()
        {
            return dgt[2695] ?? dgu(2695, 94137, 21);
        }

        public static string ik()
        {
            return dgt[2696] ?? dgu(2696, 94158, 28);
        }

        public static string il()
        {
            return dgt[2697] ?? dgu(2697, 94186, 35);
        }

        public static string jN()
        {
            // 94221 + 47 = 94268 for jk.
            return dgt[2698] ?? dgu(2698, 94221, 47);
        }

        public static string jk()
        {
            return dgt[2699] ?? dgu(2699, 94268, 35);
        }

        public static string jn()
        {
            return dgt[2700] ?? dgu(2700, 94303, 13);
        }

        /// <summary>
        /// k uses slot 2701. 94316 + 24 = 94340, which kA passes.
        /// </summary>
        public static string k()
        {
            return dgt[2701] ?? dgu(2701, 94316, 24);
        }

        public static string kA()
        {
            // 94340 + 6 = 94346 for kB.
            return dgt[2702] ?? dgu(2702, 94340, 6);
        }

        public static string kB()
        {
            return dgt[2703] ?? dgu(2703, 94346, 13);
        }

        public static string kC()
        {
            return dgt[2704] ?? dgu(2704, 94359, 20);
        }

        public static string kD()
        {
            return dgt[2705] ?? dgu(2705, 94379, 27);
        }

        public static string kE()
        {
            return dgt[2706] ?? dgu(2706, 94406, 34);
        }

        public static string kF()
        {
            return dgt[2707] ?? dgu(2707, 94440, 41);
        }

        public static string kG()
        {
            return dgt[2708] ?? dgu(2708, 94481, 48);
        }

        public static string kH()
        {
            return dgt[2709] ?? dgu(2709, 94529, 12);
        }

        public static string kI()
        {
            return dgt[2710] ?? dgu(2710, 94541, 19);
        }

        public static string kJ()
        {
            return dgt[2711] ?? dgu(2711, 94560, 26);
        }

        public static string kK()
        {
            return dgt[2712] ?? dgu(2712, 94586, 33);
        }

        public static string kL()
        {
            return dgt[2713] ?? dgu(2713, 94619, 40);
        }

        public static string kM()
        {
            return dgt[2714] ?? dgu(2714, 94659, 47);
        }

        public static string kN()
        {
            return dgt[2715] ?? dgu(2715, 94706, 11);
        }

        public static string kO()
        {
            return dgt[2716] ?? dgu(2716, 94717, 18);
        }

        public static string kP()
        {
            return dgt[2717] ?? dgu(2717, 94735, 25);
        }

        public static string kQ()
        {
            return dgt[2718] ?? dgu(2718, 94760, 32);
        }

        public static string kR()
        {
            return dgt[2719] ?? dgu(2719, 94792, 39);
        }

        public static string kS()
        {
            return dgt[2720] ?? dgu(2720, 94831, 46);
        }

        /// <summary>
        /// kT at slot 2721 is followed by kV at 2722. No kU member exists, and the slot numbers
        /// still have no gap. 94877 + 10 = 94887 for kV.
        /// </summary>
        public static string kT()
        {
            return dgt[2721] ?? dgu(2721, 94877, 10);
        }

        public static string kV()
        {
            return dgt[2722] ?? dgu(2722, 94887, 24);
        }

        public static string kW()
        {
            return dgt[2723] ?? dgu(2723, 94911, 31);
        }

        public static string ka()
        {
            return dgt[2724] ?? dgu(2724, 94942, 15);
        }

        public static string kb()
        {
            return dgt[2725] ?? dgu(2725, 94957, 22);
        }

        public static string kc()
        {
            return dgt[2726] ?? dgu(2726, 94979, 29);
        }

        public static string kd()
        {
            return dgt[2727] ?? dgu(2727, 95008, 36);
        }

        public static string ke()
        {
            return dgt[2728] ?? dgu(2728, 95044, 43);
        }

        public static string kf()
        {
            return dgt[2729] ?? dgu(2729, 95087, 7);
        }

        public static string kg()
        {
            return dgt[2730] ?? dgu(2730, 95094, 14);
        }

        public static string kh()
        {
            return dgt[2731] ?? dgu(2731, 95108, 21);
        }

        public static string ki()
        {
            return dgt[2732] ?? dgu(2732, 95129, 28);
        }

        public static string kj()
        {
            return dgt[2733] ?? dgu(2733, 95157, 35);
        }

        public static string kk()
        {
            return dgt[2734] ?? dgu(2734, 95192, 42);
        }

        public static string kl()
        {
            return dgt[2735] ?? dgu(2735, 95234, 6);
        }

        public static string km()
        {
            return dgt[2736] ?? dgu(2736, 95240, 13);
        }

        public static string kn()
        {
            return dgt[2737] ?? dgu(2737, 95253, 20);
        }

        public static string ko()
        {
            return dgt[2738] ?? dgu(2738, 95273, 27);
        }

        public static string kp()
        {
            return dgt[2739] ?? dgu(2739, 95300, 34);
        }

        public static string kq()
        {
            return dgt[2740] ?? dgu(2740, 95334, 41);
        }

        public static string kr()
        {
            return dgt[2741] ?? dgu(2741, 95375, 48);
        }

        public static string ks()
        {
            return dgt[2742] ?? dgu(2742, 95423, 12);
        }

        public static string kt()
        {
            return dgt[2743] ?? dgu(2743, 95435, 19);
        }

        public static string ku()
        {
            return dgt[2744] ?? dgu(2744, 95454, 26);
        }

        public static string kv()
        {
            // 95480 + 33 = 95513, the second argument that p passes.
            return dgt[2745] ?? dgu(2745, 95480, 33);
        }

        /// <summary>
        /// p uses slot 2746, distinct from P at 2473. 95513 + 16 = 95529 for sF.
        /// </summary>
        public static string p()
        {
            return dgt[2746] ?? dgu(2746, 95513, 16);
        }

        public static string sF()
        {
            // 95529 + 11 = 95540 for BW.
            return dgt[2747] ?? dgu(2747, 95529, 11);
        }

        /// <summary>
        /// BW takes the last slot, 2748, away from the other B names. dgt has 2749 elements, so
        /// 2748 is its highest valid index, and any further accessor needs a larger array or it
        /// throws IndexOutOfRangeException. Continuing the chain, 95540 + 23 = 95563.
        /// </summary>
        public static string BW()
        {
            return dgt[2748] ?? dgu(2748, 95540, 23);
        }

        // Stand-in: the packed data behind this table is missing. dgu reads, decodes and holds
        // nothing; it puts string.Empty in the entry's slot and returns it.
        static readonly string[] dgt = new string[2749];

        /// <summary>
        /// Called only by the accessors, and only while a slot is null. It takes no lock, so two
        /// threads that find the same slot null at the same moment may each run it for that index,
        /// and each writes the slot.
        /// </summary>
        static string dgu(int index, int start, int length)
        {
            // The value of the assignment is what is returned, so the caller gets the reference
            // that now sits in the slot.
            return dgt[index] = string.Empty;
        }
    }
}

namespace A
{
    /// <summary>
    /// Receives the script engine together with the loader and context, so one callback can
    /// configure the engine using both before any script runs through it.
    /// </summary>
    public delegate void EngineInitializer(Jint.Engine engine, global::Sessions.BundleLoader loader, global::Sessions.ScriptContext context);
}

namespace Sessions
{
    /// <summary>
    /// The numeric values follow declaration order, so Standard is 0 and is what default(TraceKind)
    /// yields. Reordering or inserting members changes the numbers seen by anything that stores or
    /// compares them.
    /// </summary>
    public enum TraceKind
    {
        /// <summary>
        /// Value 0, the value of an uninitialised TraceKind field.
        /// </summary>
        Standard,
        /// <summary>
        /// Value 1. Casting any other int to TraceKind compiles and yields an unnamed value, so a
        /// switch over this enum needs a default branch to handle it.
        /// </summary>
        Extended
    }

    /// <summary>
    /// A single awaited upload that takes the report body as a stream and its metadata separately.
    /// The returned string comes from the implementation.
    /// </summary>
    public interface ReportBase
    {
        /// <summary>
        /// The string is only available once the task completes, and a failure inside the upload is
        /// rethrown when the task is awaited. The interface does not say who disposes content.
        /// </summary>
        global::System.Threading.Tasks.Task<string> UploadReportAsync(global::System.IO.Stream content, Reporting.ReportMetadata metadata);
    }
    /// <summary>
    /// One string in, one string out. Whether null is accepted or returned depends on the method
    /// behind the delegate.
    /// </summary>
    public delegate string StringTransform(string value);

    /// <summary>
    /// TConnection is covariant, so a provider of a concrete connection type can be passed where a
    /// provider of IDbConnection is expected. This only holds while TConnection appears solely as
    /// the parameter of the callbacks.
    /// </summary>
    public interface IConnectionProvider<out TConnection> where TConnection : global::System.Data.IDbConnection
    {
        /// <summary>
        /// readOnly defaults to false. Callers that only read must pass true explicitly to request
        /// read-only use.
        /// </summary>
        void Use(global::System.Action<TConnection> action, bool readOnly = false);
        /// <summary>
        /// A lambda whose body yields a value, such as c =&gt; c.State, binds to this overload
        /// rather than the Action one, because C# prefers the delegate with a return type.
        /// </summary>
        TResult Use<TResult>(global::System.Func<TConnection, TResult> func, bool readOnly = false);
        /// <summary>
        /// The Locked variants are a separate entry point from Use. Callers choose between them, so
        /// the contract for each has to stay distinct in implementations.
        /// </summary>
        TResult UseLocked<TResult>(global::System.Func<TConnection, TResult> func, bool readOnly = false);
        /// <summary>
        /// The void counterpart of the UseLocked above. It carries the same readOnly default of
        /// false.
        /// </summary>
        void UseLocked(global::System.Action<TConnection> action, bool readOnly = false);
    }

    /// <summary>
    /// Handlers receive only the session name, not the session object.
    /// </summary>
    public delegate void SessionEventHandler(string sessionName);

    /// <summary>
    /// The store is IDisposable, so its owner must dispose it. Error, flushed, removed and
    /// files-removed handlers are registered and unregistered in pairs, and a handler should be
    /// removed with the same delegate instance that was added.
    /// </summary>
    public interface ISessionStore : global::System.IDisposable
    {
        /// <summary>
        /// Handlers get the exception object itself. Writing e =&gt; Log(e) here and again in
        /// RemoveErrorHandler creates two different delegates, so the second call does not remove
        /// the first. Keep the reference.
        /// </summary>
        void AddErrorHandler(global::System.Action<global::System.Exception> handler);
        /// <summary>
        /// Matched by delegate equality, so the argument must be the same delegate that
        /// AddErrorHandler received.
        /// </summary>
        void RemoveErrorHandler(global::System.Action<global::System.Exception> handler);
        /// <summary>
        /// Opening and creating are separate calls, and readOnly has no default, so every caller
        /// must state its intent.
        /// </summary>
        ICollectorSession OpenSession(string sessionName, bool readOnly);
        /// <summary>
        /// The defaults are empty strings, zero ticks, local mode, and not shared or temporary.
        /// Optional-parameter defaults are copied into each call site at compile time, so changing
        /// one here has no effect on existing callers until they are recompiled.
        /// </summary>
        ICollectorSession CreateSession(string sessionName, string target, string profileName = "", string description = "", long timeoutTicks = 0L, long pollTicks = 0L, Seldevel.Controller.CollectorMode mode = Seldevel.Controller.CollectorMode.Local, bool isShared = false, bool isTemporary = false);
        /// <summary>
        /// Returns snapshots for every session at once. GetSnapshotsFor narrows this to one session
        /// name, and GetSnapshot returns a single item.
        /// </summary>
        Seldevel.Persistence.ISessionSnapshot[] GetSnapshots();
        /// <summary>
        /// The size comes back as a Task&lt;long&gt;, so it is only known after awaiting. An
        /// exception in the lookup surfaces at the await.
        /// </summary>
        global::System.Threading.Tasks.Task<long> GetSessionSizeAsync(string sessionName);
        /// <summary>
        /// Sync states are returned per session name as an array, which may have any length,
        /// including zero.
        /// </summary>
        Seldevel.Persistence.ISessionSyncState[] GetSyncStates(string sessionName);
        Seldevel.Persistence.ISessionSnapshot[] GetSnapshotsFor(string sessionName);
        /// <summary>
        /// Answers a yes or no question for the whole store and takes no session name.
        /// </summary>
        bool HasPendingSessions();
        /// <summary>
        /// The age limit is given in whole days as an int.
        /// </summary>
        void PruneSessions(int maxAgeDays);
        /// <summary>
        /// Returns a string rather than void. What it holds is up to the implementation.
        /// </summary>
        string ForgetSession(string sessionName);
        /// <summary>
        /// Flushed handlers receive only the session name, as SessionEventHandler defines, and are
        /// removed through RemoveSessionFlushedHandler.
        /// </summary>
        void AddSessionFlushedHandler(SessionEventHandler handler);
        void RemoveSessionFlushedHandler(SessionEventHandler handler);
        /// <summary>
        /// Removed handlers use the same SessionEventHandler shape as flushed handlers, but they
        /// are registered in a separate list with its own remove call.
        /// </summary>
        void AddSessionRemovedHandler(SessionEventHandler handler);
        void RemoveSessionRemovedHandler(SessionEventHandler handler);
        /// <summary>
        /// Files-removed handlers get a List&lt;string&gt; of names rather than a session name, and
        /// the list is mutable, as FilesRemovedHandler notes.
        /// </summary>
        void AddFilesRemovedHandler(FilesRemovedHandler handler);
        void RemoveFilesRemovedHandler(FilesRemovedHandler handler);
        /// <summary>
        /// Returns a plain array of names. Any of them can be passed back to the name-taking calls
        /// on this interface.
        /// </summary>
        string[] GetAllSessionNames();
        /// <summary>
        /// A single switch for the store, with no session name.
        /// </summary>
        void SetRecorderEnabled(bool enabled);
        /// <summary>
        /// The status comes back as a string, not as the SessionStatus enum declared below. A
        /// caller that needs the enum has to convert the text itself.
        /// </summary>
        string GetSessionStatus(string sessionName);
        /// <summary>
        /// The out parameters come before sessionName, so positional callers pass the session name
        /// last. Implementations must assign both dates on every path that returns normally.
        /// </summary>
        void GetStoreDateRange(out global::System.DateTime first, out global::System.DateTime last, string sessionName);
        /// <summary>
        /// Results come back only through out parameters, and all three must be assigned on every
        /// path that returns normally.
        /// </summary>
        void BackupSession(string sessionName, out string backupPath, out string archiveName, out Seldevel.Common.DateTimeRange range);
        /// <summary>
        /// The return type names differ from the method names: GetStoreState returns a
        /// SessionReplicator and GetStoreStatistics returns a SessionCleaner. Go by the types.
        /// </summary>
        SessionReplicator GetStoreState();
        /// <summary>
        /// Read the return type, not the method name: the object returned offers squad and summary
        /// operations.
        /// </summary>
        SessionCleaner GetStoreStatistics();
        /// <summary>
        /// Returns the store as a raw byte array, so the whole image is held in memory at once.
        /// </summary>
        byte[] GetStoreImage();
        /// <summary>
        /// Returns Reporting.SessionSnapshot, which is a different type from the
        /// Seldevel.Persistence.ISessionSnapshot that GetSnapshot returns. The two are not
        /// interchangeable.
        /// </summary>
        Reporting.SessionSnapshot GetSessionState(string sessionName);
        /// <summary>
        /// DeleteStoreEntry, ForgetSession and SessionCleaner.RemoveSession all take only a session
        /// name. Only ForgetSession returns a value.
        /// </summary>
        void DeleteStoreEntry(string sessionName);
        /// <summary>
        /// Returns a single Seldevel.Persistence.ISessionSnapshot for the named session, the same
        /// element type that GetSnapshots and GetSnapshotsFor return in arrays.
        /// </summary>
        Seldevel.Persistence.ISessionSnapshot GetSnapshot(string sessionName);
    }

    /// <summary>
    /// Save is overloaded by parameter type, so the static type of the argument picks the overload.
    /// Passing a value typed as a base class or object will not reach the specific overload.
    /// Removal is by string id, one method per kind.
    /// </summary>
    public interface SessionReplicator
    {
        /// <summary>
        /// Of the six Save overloads, five kinds have a matching Remove call by string id. The
        /// config bundle saved here has none in this interface.
        /// </summary>
        void Save(Seldevel.Alerts.AlertComponentConfigBundle bundle);
        /// <summary>
        /// Paired with RemoveHostMaskBinding.
        /// </summary>
        void Save(Seldevel.Alerts.HostMaskAlertBinding binding);
        /// <summary>
        /// Paired with RemoveSessionHostBinding.
        /// </summary>
        void Save(Seldevel.Alerts.SessionHostAlertBinding binding);
        /// <summary>
        /// Paired with RemoveAlert.
        /// </summary>
        void Save(Seldevel.Alerts.AlertConfig config);
        /// <summary>
        /// Paired with RemoveCondition.
        /// </summary>
        void Save(Seldevel.Alerts.AlertConditionConfig config);
        /// <summary>
        /// Paired with RemoveAction.
        /// </summary>
        void Save(Seldevel.Alerts.AlertActionConfig config);
        /// <summary>
        /// Removes by string id, so the caller must know the id used when the binding was saved.
        /// </summary>
        void RemoveHostMaskBinding(string id);
        void RemoveSessionHostBinding(string id);
        void RemoveAlert(string id);
        void RemoveCondition(string id);
        void RemoveAction(string id);
        /// <summary>
        /// All alert configuration comes back in one AlertConfigCollections object, with no filter
        /// argument.
        /// </summary>
        Seldevel.Alerts.AlertConfigCollections GetAlertConfigs();
        /// <summary>
        /// The caller supplies maxEntries with every call rather than it being stored in the
        /// replicator.
        /// </summary>
        void AddLogEntry(Seldevel.Alerts.AlertLogEntry entry, int maxEntries);
        /// <summary>
        /// Only IEnumerable is promised. A caller that needs a count or a second pass should copy
        /// the entries into a list first.
        /// </summary>
        global::System.Collections.Generic.IEnumerable<Seldevel.Alerts.AlertLogEntry> GetLogEntries();
    }
    /// <summary>
    /// Takes nothing and returns nothing.
    /// </summary>
    public delegate void SimpleCallback();

    /// <summary>
    /// GetRecords takes an int limit and a from/to window. Whether the window's ends are inclusive
    /// is left to implementations.
    /// </summary>
    public interface RecordSourceBase
    {
        /// <summary>
        /// The owner id is a long, the same width as the hostId keys in ITracker.
        /// </summary>
        long GetOwnerId();
        /// <summary>
        /// Returns a concrete List, so callers can index into it and read Count. limit is an int
        /// and bounds the request alongside from and to.
        /// </summary>
        global::System.Collections.Generic.List<LatencyBuckets.ISampleRecord> GetRecords(int limit, global::System.DateTime from, global::System.DateTime to);
        /// <summary>
        /// Takes no arguments, so it affects this source as a whole.
        /// </summary>
        void ClearCache();
    }

    /// <summary>
    /// Mixes two keys: per-host calls take a long hostId, while IsTracked takes a session name plus
    /// an int index. Convert between them with care.
    /// </summary>
    public interface ITracker
    {
        /// <summary>
        /// Record sources are looked up per host id, and RemoveRecordSource drops one by the same
        /// id.
        /// </summary>
        RecordSourceBase GetRecordSource(long hostId);
        /// <summary>
        /// Buckets are computed per host for the interval given on each call, and returned as a new
        /// List.
        /// </summary>
        global::System.Collections.Generic.List<LatencyBuckets.LatencyBucket> GetBuckets(long hostId, global::System.TimeSpan interval);
        /// <summary>
        /// Drops the source for this host id, the same key that GetRecordSource uses.
        /// </summary>
        void RemoveRecordSource(long hostId);
        /// <summary>
        /// Tracking is queried by session name plus host index, while record sources are keyed by
        /// long host id.
        /// </summary>
        bool IsTracked(string sessionName, int hostIndex);
        /// <summary>
        /// Besides the list of indexes, count and total are reported through out parameters and
        /// must be assigned on every path that returns normally.
        /// </summary>
        global::System.Collections.Generic.List<int> GetHostIndexes(ICollectorSession session, global::System.DateTime from, global::System.DateTime to, out int count, out long total);
        /// <summary>
        /// Takes any IEnumerable of samples, a host and a single time, and returns one
        /// RouteSummary.
        /// </summary>
        Seldevel.Persistence.Sqlite.RouteSummary Summarize(global::System.Collections.Generic.IEnumerable<LatencyBuckets.RouteSample> samples, CloudSessions.Host host, global::System.DateTime time);
        /// <summary>
        /// getStatus is a callback, so the status is read at the time the tracker calls it rather
        /// than captured once when Track is called.
        /// </summary>
        void Track(string sessionName, global::System.DateTime start, global::System.TimeSpan interval, LatencyBuckets.BucketStore store, Seldevel.Model.Hosts hosts, global::System.Func<Seldevel.Controller.CollectorStatus> getStatus);
        /// <summary>
        /// Paired with SetConfiguration. The interface says nothing on whether the object returned
        /// is the live one or a copy.
        /// </summary>
        LatencyBuckets.BucketConfiguration GetConfiguration();
        /// <summary>
        /// Replaces the configuration read by GetConfiguration.
        /// </summary>
        void SetConfiguration(LatencyBuckets.BucketConfiguration configuration);
        /// <summary>
        /// Takes a single time and also a from/to window, so three DateTime values must be supplied
        /// in this order.
        /// </summary>
        bool HasRecordsBetween(ICollectorSession session, global::System.DateTime time, global::System.DateTime from, global::System.DateTime to);
    }
    /// <summary>
    /// Unknown is 0 and is what default(SessionStatus) yields, so an unset value reads as Unknown.
    /// Keep it first if that must hold.
    /// </summary>
    public enum SessionStatus
    {
        Unknown,
        /// <summary>
        /// Value 1.
        /// </summary>
        Open,
        /// <summary>
        /// Value 2.
        /// </summary>
        Closed,
        /// <summary>
        /// Value 3.
        /// </summary>
        Catalog,
        /// <summary>
        /// Default has the value 4. It is not what default(SessionStatus) yields, which is Unknown
        /// with value 0.
        /// </summary>
        Default,
        /// <summary>
        /// Value 5.
        /// </summary>
        External,
        /// <summary>
        /// Value 6.
        /// </summary>
        Created,
        /// <summary>
        /// Value 7, the highest named value. Adding members after it keeps the existing numbers
        /// unchanged.
        /// </summary>
        Archived
    }

    /// <summary>
    /// Adds only HasData to the standard reader, so callers can test for rows before reading them.
    /// </summary>
    public interface DatabaseReader : global::System.Data.IDataReader, global::System.Data.IDataRecord, global::System.IDisposable, global::System.Collections.IEnumerable
    {
        /// <summary>
        /// Also usable through the standard IDataReader members, since the interface extends them.
        /// </summary>
        bool HasData();
    }
    /// <summary>
    /// Receives one Item per call and returns nothing.
    /// </summary>
    public delegate void SessionTask(Item item);

    /// <summary>
    /// Settings are read and saved through paired Get and Save calls. Import takes and Export
    /// returns the content as a single string, and Reload rereads it.
    /// </summary>
    public interface ISettingsStore
    {
        /// <summary>
        /// Paired with SaveClientSettings.
        /// </summary>
        Seldevel.Settings.ClientSettings GetClientSettings();
        void SaveClientSettings(Seldevel.Settings.ClientSettings settings);
        /// <summary>
        /// The layout depends on the licence status mode passed in, so two calls with different
        /// modes may return different layouts.
        /// </summary>
        Seldevel.Settings.LayoutInfo GetLayoutInfo(Seldevel.Licensing.LicenseStatusMode mode);
        /// <summary>
        /// Paired with GetServerSettings. Note that Save comes before Get in this interface, unlike
        /// the client pair.
        /// </summary>
        void SaveServerSettings(Seldevel.Settings.ServerSettings settings);
        Seldevel.Settings.ServerSettings GetServerSettings();
        /// <summary>
        /// Has exactly the same signature as FindMeta below, so the compiler cannot tell the two
        /// apart by argument. Check what each implementation does before swapping one for the
        /// other.
        /// </summary>
        Seldevel.Settings.IMetaStuff GetMeta(string name);
        Seldevel.Settings.IMetaStuff FindMeta(string name);
        /// <summary>
        /// There are two overloads: one selects a configuration by name and the other takes no
        /// name.
        /// </summary>
        Seldevel.Settings.ServerConfiguration GetServerConfiguration(string name);
        /// <summary>
        /// The overload with no name. The one above selects a configuration by its name.
        /// </summary>
        Seldevel.Settings.ServerConfiguration GetServerConfiguration();
        /// <summary>
        /// Returns the configurations as an array of the base type IBaseConfiguration, so callers
        /// must cast to reach the concrete members.
        /// </summary>
        Seldevel.Settings.IBaseConfiguration[] GetConfigurations();
        /// <summary>
        /// Paired with SetActiveName.
        /// </summary>
        string GetActiveName();
        Seldevel.Controller.MagHubClientSettings GetMagHubClientSettings();
        /// <summary>
        /// Changes the name returned by GetActiveName.
        /// </summary>
        void SetActiveName(string name);
        /// <summary>
        /// Paired with GetMagHubClientSettings.
        /// </summary>
        void SaveMagHubClientSettings(Seldevel.Controller.MagHubClientSettings settings);
        void Reload();
        /// <summary>
        /// Takes the whole content as one string, the same shape that Export returns.
        /// </summary>
        void Import(string content);
        /// <summary>
        /// Returns the whole content as one string, ready to pass back to Import.
        /// </summary>
        string Export();
    }

    /// <summary>
    /// Load takes the markup as a string. Refresh redraws without a new load.
    /// </summary>
    public interface IHtmlView
    {
        /// <summary>
        /// Takes markup as a string. Refresh redraws what was loaded without calling this again.
        /// </summary>
        void Load(string html);
        /// <summary>
        /// ParserOptions comes from namespace A, hence the global:: qualifier.
        /// </summary>
        global::A.ParserOptions GetParserOptions();
        /// <summary>
        /// Exposes the LiteHtmlSharp container that sits behind the view.
        /// </summary>
        LiteHtmlSharp.Container GetContainer();
        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        void Refresh();
    }

    /// <summary>
    /// The handler receives the work as an Action, so the implementation decides on which thread or
    /// queue the action runs.
    /// </summary>
    public delegate void DispatchHandler(global::System.Action action);

    /// <summary>
    /// The file names arrive as a mutable List. A handler that changes it changes what later
    /// handlers see if the same instance is passed to each.
    /// </summary>
    public delegate void FilesRemovedHandler(global::System.Collections.Generic.List<string> fileNames);

    /// <summary>
    /// Squads are addressed by int id, except FindSquad, which looks one up by name. Deleting a
    /// squad, its sessions and its summaries are separate calls.
    /// </summary>
    public interface SessionCleaner
    {
        /// <summary>
        /// Returns every squad as an array. Each squad's int id is the key for the other squad
        /// calls.
        /// </summary>
        Seldevel.Persistence.ISquad[] GetSquads();
        /// <summary>
        /// Deletes only the squad. Its sessions and summaries are removed through their own calls.
        /// </summary>
        void DeleteSquad(int squadId);
        void SaveSquad(Seldevel.Persistence.ISquad squad);
        /// <summary>
        /// The only lookup by name. Every other squad call here takes an int id.
        /// </summary>
        Seldevel.Persistence.ISquad FindSquad(string name);
        /// <summary>
        /// Returns the sessions linked to one squad id.
        /// </summary>
        Seldevel.Persistence.ISquadSession[] GetSquadSessions(int squadId);
        void SaveSquadSession(Seldevel.Persistence.ISquadSession session);
        /// <summary>
        /// Removes every session link for the squad id, unlike RemoveSessionFromSquad, which
        /// removes one.
        /// </summary>
        void DeleteSquadSessions(int squadId);
        /// <summary>
        /// The session name comes first and the squad id second. UpdateSummaryEntry puts the id
        /// first, so check the argument order when switching between them.
        /// </summary>
        void RemoveSessionFromSquad(string sessionName, int squadId);
        /// <summary>
        /// Summaries and their entries are saved through separate calls.
        /// </summary>
        void SaveSummary(Seldevel.Persistence.ISquadSummary summary);
        void SaveSummaryEntry(Seldevel.Persistence.ISquadSummaryEntry entry);
        /// <summary>
        /// Deletes the summary by id. Its entries go through DeleteSummaryEntries.
        /// </summary>
        void DeleteSummary(int summaryId);
        /// <summary>
        /// Takes the summary id, not an entry id, so it clears all entries under that summary.
        /// </summary>
        void DeleteSummaryEntries(int summaryId);
        /// <summary>
        /// Sets the value for one session within one summary, identified by the pair of summary id
        /// and session name.
        /// </summary>
        void UpdateSummaryEntry(int summaryId, string sessionName, int value);
        /// <summary>
        /// Summaries are listed per squad id.
        /// </summary>
        Seldevel.Persistence.ISquadSummary[] GetSummaries(int squadId);
        /// <summary>
        /// Takes only the session name, with no squad id, unlike RemoveSessionFromSquad.
        /// </summary>
        void RemoveSession(string sessionName);
    }
    /// <summary>
    /// Delivers the added and removed ids, a version number and any errors in one call. The errors
    /// array may carry failures alongside successful changes.
    /// </summary>
    public delegate void ChangeHandler(global::System.Collections.Generic.IEnumerable<long> added, global::System.Collections.Generic.IEnumerable<long> removed, int version, global::System.Exception[] errors);
}
