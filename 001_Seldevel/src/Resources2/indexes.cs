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

        public static string Text2070()
        {
            // The same chaining applies to every accessor in this file: 77921 + 53 = 77974 for
            // Text2071.
            return dgt[2070] ?? dgu(2070, 77921, 53);
        }

        public static string Text2071()
        {
            return dgt[2071] ?? dgu(2071, 77974, 88);
        }

        public static string Text2072()
        {
            return dgt[2072] ?? dgu(2072, 78062, 166);
        }

        public static string Text2073()
        {
            return dgt[2073] ?? dgu(2073, 78228, 10);
        }

        public static string Text2074()
        {
            return dgt[2074] ?? dgu(2074, 78238, 211);
        }

        public static string Text2075()
        {
            return dgt[2075] ?? dgu(2075, 78449, 46);
        }

        public static string Text2076()
        {
            return dgt[2076] ?? dgu(2076, 78495, 127);
        }

        public static string Text2077()
        {
            return dgt[2077] ?? dgu(2077, 78622, 43);
        }

        public static string Text2078()
        {
            return dgt[2078] ?? dgu(2078, 78665, 6);
        }

        public static string Text2079()
        {
            return dgt[2079] ?? dgu(2079, 78671, 10);
        }

        public static string Text2080()
        {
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
            return dgt[2085] ?? dgu(2085, 78809, 47);
        }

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
            return dgt[2213] ?? dgu(2213, 81430, 76);
        }

        public static string Text2214()
        {
            return dgt[2214] ?? dgu(2214, 81506, 17);
        }

        public static string Text2215()
        {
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
            return dgt[2251] ?? dgu(2251, 82034, 55);
        }

        public static string Text2252()
        {
            return dgt[2252] ?? dgu(2252, 82089, 15);
        }

        public static string Text2253()
        {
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
            return dgt[2276] ?? dgu(2276, 82628, 45);
        }

        public static string Text2277()
        {
            // This is the last accessor in this part of the class, so 82673 + 32 = 82705 is where
            // a following entry would start if the chaining continues.
            return dgt[2277] ?? dgu(2277, 82673, 32);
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
        Standard,
        Extended
    }

    /// <summary>
    /// A single awaited upload that takes the report body as a stream and its metadata separately.
    /// The returned string comes from the implementation.
    /// </summary>
    public interface ReportBase
    {
        global::System.Threading.Tasks.Task<string> UploadReportAsync(global::System.IO.Stream content, Reporting.ReportMetadata metadata);
    }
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
        TResult Use<TResult>(global::System.Func<TConnection, TResult> func, bool readOnly = false);
        /// <summary>
        /// The Locked variants are a separate entry point from Use. Callers choose between them, so
        /// the contract for each has to stay distinct in implementations.
        /// </summary>
        TResult UseLocked<TResult>(global::System.Func<TConnection, TResult> func, bool readOnly = false);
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
        void AddErrorHandler(global::System.Action<global::System.Exception> handler);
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
        Seldevel.Persistence.ISessionSnapshot[] GetSnapshots();
        global::System.Threading.Tasks.Task<long> GetSessionSizeAsync(string sessionName);
        Seldevel.Persistence.ISessionSyncState[] GetSyncStates(string sessionName);
        Seldevel.Persistence.ISessionSnapshot[] GetSnapshotsFor(string sessionName);
        bool HasPendingSessions();
        /// <summary>
        /// The age limit is given in whole days as an int.
        /// </summary>
        void PruneSessions(int maxAgeDays);
        /// <summary>
        /// Returns a string rather than void. What it holds is up to the implementation.
        /// </summary>
        string ForgetSession(string sessionName);
        void AddSessionFlushedHandler(SessionEventHandler handler);
        void RemoveSessionFlushedHandler(SessionEventHandler handler);
        void AddSessionRemovedHandler(SessionEventHandler handler);
        void RemoveSessionRemovedHandler(SessionEventHandler handler);
        void AddFilesRemovedHandler(FilesRemovedHandler handler);
        void RemoveFilesRemovedHandler(FilesRemovedHandler handler);
        string[] GetAllSessionNames();
        void SetRecorderEnabled(bool enabled);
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
        SessionCleaner GetStoreStatistics();
        /// <summary>
        /// Returns the store as a raw byte array, so the whole image is held in memory at once.
        /// </summary>
        byte[] GetStoreImage();
        Reporting.SessionSnapshot GetSessionState(string sessionName);
        void DeleteStoreEntry(string sessionName);
        Seldevel.Persistence.ISessionSnapshot GetSnapshot(string sessionName);
    }

    /// <summary>
    /// Save is overloaded by parameter type, so the static type of the argument picks the overload.
    /// Passing a value typed as a base class or object will not reach the specific overload.
    /// Removal is by string id, one method per kind.
    /// </summary>
    public interface SessionReplicator
    {
        void Save(Seldevel.Alerts.AlertComponentConfigBundle bundle);
        void Save(Seldevel.Alerts.HostMaskAlertBinding binding);
        void Save(Seldevel.Alerts.SessionHostAlertBinding binding);
        void Save(Seldevel.Alerts.AlertConfig config);
        void Save(Seldevel.Alerts.AlertConditionConfig config);
        void Save(Seldevel.Alerts.AlertActionConfig config);
        void RemoveHostMaskBinding(string id);
        void RemoveSessionHostBinding(string id);
        void RemoveAlert(string id);
        void RemoveCondition(string id);
        void RemoveAction(string id);
        Seldevel.Alerts.AlertConfigCollections GetAlertConfigs();
        /// <summary>
        /// The caller supplies maxEntries with every call rather than it being stored in the
        /// replicator.
        /// </summary>
        void AddLogEntry(Seldevel.Alerts.AlertLogEntry entry, int maxEntries);
        global::System.Collections.Generic.IEnumerable<Seldevel.Alerts.AlertLogEntry> GetLogEntries();
    }
    public delegate void SimpleCallback();

    /// <summary>
    /// GetRecords takes an int limit and a from/to window. Whether the window's ends are inclusive
    /// is left to implementations.
    /// </summary>
    public interface RecordSourceBase
    {
        long GetOwnerId();
        global::System.Collections.Generic.List<LatencyBuckets.ISampleRecord> GetRecords(int limit, global::System.DateTime from, global::System.DateTime to);
        void ClearCache();
    }

    public interface ITracker
    {
        /// <summary>
        /// Record sources are looked up per host id, and RemoveRecordSource drops one by the same
        /// id.
        /// </summary>
        RecordSourceBase GetRecordSource(long hostId);
        global::System.Collections.Generic.List<LatencyBuckets.LatencyBucket> GetBuckets(long hostId, global::System.TimeSpan interval);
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
        Sessions2.RouteSummary Summarize(global::System.Collections.Generic.IEnumerable<LatencyBuckets.RouteSample> samples, CloudSessions.Host host, global::System.DateTime time);
        /// <summary>
        /// getStatus is a callback, so the status is read at the time the tracker calls it rather
        /// than captured once when Track is called.
        /// </summary>
        void Track(string sessionName, global::System.DateTime start, global::System.TimeSpan interval, LatencyBuckets.BucketStore store, Seldevel.Model.Hosts hosts, global::System.Func<Seldevel.Controller.CollectorStatus> getStatus);
        LatencyBuckets.BucketConfiguration GetConfiguration();
        void SetConfiguration(LatencyBuckets.BucketConfiguration configuration);
        bool HasRecordsBetween(ICollectorSession session, global::System.DateTime time, global::System.DateTime from, global::System.DateTime to);
    }
    /// <summary>
    /// Unknown is 0 and is what default(SessionStatus) yields, so an unset value reads as Unknown.
    /// Keep it first if that must hold.
    /// </summary>
    public enum SessionStatus
    {
        Unknown,
        Open,
        Closed
    }

    /// <summary>
    /// Adds only HasData to the standard reader, so callers can test for rows before reading them.
    /// </summary>
    public interface DatabaseReader : global::System.Data.IDataReader, global::System.Data.IDataRecord, global::System.IDisposable, global::System.Collections.IEnumerable
    {
        bool HasData();
    }
    public delegate void SessionTask(Item item);

    /// <summary>
    /// Settings are read and saved through paired Get and Save calls. Import takes and Export
    /// returns the content as a single string, and Reload rereads it.
    /// </summary>
    public interface ISettingsStore
    {
        Seldevel.Settings.ClientSettings GetClientSettings();
        void SaveClientSettings(Seldevel.Settings.ClientSettings settings);
        Seldevel.Settings.LayoutInfo GetLayoutInfo(Seldevel.Licensing.LicenseStatusMode mode);
        void SaveServerSettings(Seldevel.Settings.ServerSettings settings);
        Seldevel.Settings.ServerSettings GetServerSettings();
        Seldevel.Settings.IMetaStuff GetMeta(string name);
        Seldevel.Settings.IMetaStuff FindMeta(string name);
        /// <summary>
        /// There are two overloads: one selects a configuration by name and the other takes no
        /// name.
        /// </summary>
        Seldevel.Settings.ServerConfiguration GetServerConfiguration(string name);
        Seldevel.Settings.ServerConfiguration GetServerConfiguration();
        Seldevel.Settings.IBaseConfiguration[] GetConfigurations();
        string GetActiveName();
        Seldevel.Controller.MagHubClientSettings GetMagHubClientSettings();
        void SetActiveName(string name);
        void SaveMagHubClientSettings(Seldevel.Controller.MagHubClientSettings settings);
        void Reload();
        void Import(string content);
        string Export();
    }

    /// <summary>
    /// Load takes the markup as a string. Refresh redraws without a new load.
    /// </summary>
    public interface IHtmlView
    {
        void Load(string html);
        global::A.ParserOptions GetParserOptions();
        LiteHtmlSharp.Container GetContainer();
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
        Seldevel.Persistence.ISquad[] GetSquads();
        void DeleteSquad(int squadId);
        void SaveSquad(Seldevel.Persistence.ISquad squad);
        Seldevel.Persistence.ISquad FindSquad(string name);
        Seldevel.Persistence.ISquadSession[] GetSquadSessions(int squadId);
        void SaveSquadSession(Seldevel.Persistence.ISquadSession session);
        void DeleteSquadSessions(int squadId);
        void RemoveSessionFromSquad(string sessionName, int squadId);
        void SaveSummary(Seldevel.Persistence.ISquadSummary summary);
        void SaveSummaryEntry(Seldevel.Persistence.ISquadSummaryEntry entry);
        void DeleteSummary(int summaryId);
        void DeleteSummaryEntries(int summaryId);
        /// <summary>
        /// Sets the value for one session within one summary, identified by the pair of summary id
        /// and session name.
        /// </summary>
        void UpdateSummaryEntry(int summaryId, string sessionName, int value);
        Seldevel.Persistence.ISquadSummary[] GetSummaries(int squadId);
        void RemoveSession(string sessionName);
    }
    /// <summary>
    /// Delivers the added and removed ids, a version number and any errors in one call. The errors
    /// array may carry failures alongside successful changes.
    /// </summary>
    public delegate void ChangeHandler(global::System.Collections.Generic.IEnumerable<long> added, global::System.Collections.Generic.IEnumerable<long> removed, int version, global::System.Exception[] errors);
}
