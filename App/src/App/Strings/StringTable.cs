/*
 * Returns strings by fixed index, each through its own static accessor that checks a shared array
 * before it calls ReadString. Every accessor passes ReadString the index, a start offset and a
 * length. ReadString writes its result into that array slot before returning it, so the first call
 * per index reaches ReadString and later calls return the stored value. The spans form one
 * unbroken chain: each start is the previous start plus the previous length, from 12350 for index
 * 708 up to 20837 after index 1014. Indices 968 to 1014 keep the same pattern under short names
 * instead of LoadStringN.
 */
namespace App.Strings
{
	internal partial class StringTable
	{
	    /// <summary>
	    /// Every LoadStringN method follows one pattern. It reads Cache slot N, and only if that
	    /// slot is null does it call ReadString with the same N, a start offset and a length. The
	    /// ?? operator evaluates its right side only on null, so a filled slot never reaches
	    /// ReadString.
	    /// </summary>
	    public static string LoadString708()
	    {
	        // Keep N the same in the method name, the Cache index and the first argument. If they
	        // differ, the cache is checked under one number while the text is read under another.
	        return Cache[708] ?? ReadString(708, 12350, 31);
	    }

	    /// <summary>
	    /// To insert, remove or resize an entry, shift the offset of every later entry in this file
	    /// by the same difference. Otherwise neighbouring entries overlap or leave gaps.
	    /// </summary>
	    public static string LoadString709()
	    {
	        // 12381 + 17 = 12398, the start of entry 710.
	        return Cache[709] ?? ReadString(709, 12381, 17);
	    }

	    public static string LoadString710()
	    {
	        // 12398 + 18 = 12416, the start of entry 711.
	        return Cache[710] ?? ReadString(710, 12398, 18);
	    }

	    /// <summary>
	    /// 12416 + 34 = 12450, the start of 712. The lengths vary from entry to entry, so no start
	    /// can be computed from the index alone. Each start has to be checked against the end of
	    /// the entry before it.
	    /// </summary>
	    public static string LoadString711()
	    {
	        return Cache[711] ?? ReadString(711, 12416, 34);
	    }

	    /// <summary>
	    /// 12450 + 30 = 12480, the start of 713. The Cache index 712 is an absolute slot in the
	    /// 1015-slot array, not a position counted from 708, the first entry in this file.
	    /// </summary>
	    public static string LoadString712()
	    {
	        return Cache[712] ?? ReadString(712, 12450, 30);
	    }

	    /// <summary>
	    /// 12480 + 29 = 12509, the start of 714.
	    /// </summary>
	    public static string LoadString713()
	    {
	        return Cache[713] ?? ReadString(713, 12480, 29);
	    }

	    /// <summary>
	    /// Entry 714 is 6 units long. Its end, 12509 + 6 = 12515, is where 715 begins.
	    /// </summary>
	    public static string LoadString714()
	    {
	        return Cache[714] ?? ReadString(714, 12509, 6);
	    }

	    public static string LoadString715()
	    {
	        return Cache[715] ?? ReadString(715, 12515, 17);
	    }

	    /// <summary>
	    /// 12532 + 7 = 12539, the start of 717.
	    /// </summary>
	    public static string LoadString716()
	    {
	        return Cache[716] ?? ReadString(716, 12532, 7);
	    }

	    public static string LoadString717()
	    {
	        return Cache[717] ?? ReadString(717, 12539, 18);
	    }

	    /// <summary>
	    /// At 4 units, 718 is among the shortest spans here. Its end, 12557 + 4 = 12561, is 719's
	    /// start.
	    /// </summary>
	    public static string LoadString718()
	    {
	        return Cache[718] ?? ReadString(718, 12557, 4);
	    }

	    public static string LoadString719()
	    {
	        return Cache[719] ?? ReadString(719, 12561, 9);
	    }

	    /// <summary>
	    /// 12570 + 11 = 12581, the start of 721. From 708 through 720 the chain covers 12581 -
	    /// 12350 = 231 units across thirteen entries, each start equal to the end before it.
	    /// </summary>
	    public static string LoadString720()
	    {
	        return Cache[720] ?? ReadString(720, 12570, 11);
	    }

	    public static string LoadString721()
	    {
	        return Cache[721] ?? ReadString(721, 12581, 13);
	    }

	    public static string LoadString722()
	    {
	        return Cache[722] ?? ReadString(722, 12594, 11);
	    }

	    /// <summary>
	    /// 12605 + 5 = 12610, the start of 724.
	    /// </summary>
	    public static string LoadString723()
	    {
	        return Cache[723] ?? ReadString(723, 12605, 5);
	    }

	    public static string LoadString724()
	    {
	        return Cache[724] ?? ReadString(724, 12610, 17);
	    }

	    public static string LoadString725()
	    {
	        return Cache[725] ?? ReadString(725, 12627, 7);
	    }

	    /// <summary>
	    /// Entry 726 ends at 12634 + 6 = 12640, exactly where 727's start is fixed.
	    /// </summary>
	    public static string LoadString726()
	    {
	        return Cache[726] ?? ReadString(726, 12634, 6);
	    }

	    public static string LoadString727()
	    {
	        // 12640 + 18 = 12658, the start of entry 728.
	        return Cache[727] ?? ReadString(727, 12640, 18);
	    }

	    /// <summary>
	    /// Entry 728 is the shortest span in this file at length 1.
	    /// </summary>
	    public static string LoadString728()
	    {
	        // 12658 + 1 = 12659, so 729 begins right after it.
	        return Cache[728] ?? ReadString(728, 12658, 1);
	    }

	    /// <summary>
	    /// 729 starts at 12659, the end of the one-unit entry 728. It adds 5 to reach 12664, the
	    /// start of 730.
	    /// </summary>
	    public static string LoadString729()
	    {
	        return Cache[729] ?? ReadString(729, 12659, 5);
	    }

	    public static string LoadString730()
	    {
	        return Cache[730] ?? ReadString(730, 12664, 13);
	    }

	    public static string LoadString731()
	    {
	        return Cache[731] ?? ReadString(731, 12677, 12);
	    }

	    /// <summary>
	    /// 12689 + 6 = 12695, the start of the 46-unit entry 733.
	    /// </summary>
	    public static string LoadString732()
	    {
	        return Cache[732] ?? ReadString(732, 12689, 6);
	    }

	    public static string LoadString733()
	    {
	        // 12695 + 46 = 12741, the start of 734.
	        return Cache[733] ?? ReadString(733, 12695, 46);
	    }

	    /// <summary>
	    /// 12741 + 9 = 12750, the start of 735.
	    /// </summary>
	    public static string LoadString734()
	    {
	        return Cache[734] ?? ReadString(734, 12741, 9);
	    }

	    /// <summary>
	    /// Entries 735 and 788 both have length 2. The chain holds the same way: 12750 + 2 = 12752.
	    /// </summary>
	    public static string LoadString735()
	    {
	        return Cache[735] ?? ReadString(735, 12750, 2);
	    }

	    /// <summary>
	    /// 12752 + 3 = 12755, the start of 737. Entry 736 is one unit longer than 735 before it.
	    /// </summary>
	    public static string LoadString736()
	    {
	        return Cache[736] ?? ReadString(736, 12752, 3);
	    }

	    public static string LoadString737()
	    {
	        return Cache[737] ?? ReadString(737, 12755, 6);
	    }

	    /// <summary>
	    /// 12761 + 9 = 12770, the start of the 249-unit entry 739.
	    /// </summary>
	    public static string LoadString738()
	    {
	        return Cache[738] ?? ReadString(738, 12761, 9);
	    }

	    /// <summary>
	    /// Entry 739 spans 249 units, far longer than its neighbours. Its end is 12770 + 249 =
	    /// 13019, where 740 starts.
	    /// </summary>
	    public static string LoadString739()
	    {
	        // A wrong length here would shift entry 740 onward by the same error. That is because
	        // 740's start is fixed at 13019, not derived at run time.
	        return Cache[739] ?? ReadString(739, 12770, 249);
	    }

	    /// <summary>
	    /// 13019 + 19 = 13038, the start of 741.
	    /// </summary>
	    public static string LoadString740()
	    {
	        return Cache[740] ?? ReadString(740, 13019, 19);
	    }

	    public static string LoadString741()
	    {
	        return Cache[741] ?? ReadString(741, 13038, 16);
	    }

	    /// <summary>
	    /// 13054 + 25 = 13079, the start of 743.
	    /// </summary>
	    public static string LoadString742()
	    {
	        return Cache[742] ?? ReadString(742, 13054, 25);
	    }

	    public static string LoadString743()
	    {
	        return Cache[743] ?? ReadString(743, 13079, 28);
	    }

	    public static string LoadString744()
	    {
	        return Cache[744] ?? ReadString(744, 13107, 21);
	    }

	    public static string LoadString745()
	    {
	        return Cache[745] ?? ReadString(745, 13128, 12);
	    }

	    public static string LoadString746()
	    {
	        return Cache[746] ?? ReadString(746, 13140, 26);
	    }

	    /// <summary>
	    /// At 51 units, 747 runs from 13166 to 13217, the start of 748.
	    /// </summary>
	    public static string LoadString747()
	    {
	        return Cache[747] ?? ReadString(747, 13166, 51);
	    }

	    public static string LoadString748()
	    {
	        return Cache[748] ?? ReadString(748, 13217, 43);
	    }

	    /// <summary>
	    /// 13260 + 41 = 13301, the start of 750. Entries 747, 748 and 749 are three spans of over
	    /// 40 units in a row.
	    /// </summary>
	    public static string LoadString749()
	    {
	        return Cache[749] ?? ReadString(749, 13260, 41);
	    }

	    /// <summary>
	    /// 13301 + 32 = 13333, the start of 751.
	    /// </summary>
	    public static string LoadString750()
	    {
	        return Cache[750] ?? ReadString(750, 13301, 32);
	    }

	    public static string LoadString751()
	    {
	        // 13333 + 59 = 13392, the start of 752.
	        return Cache[751] ?? ReadString(751, 13333, 59);
	    }

	    public static string LoadString752()
	    {
	        return Cache[752] ?? ReadString(752, 13392, 37);
	    }

	    /// <summary>
	    /// 13429 + 12 = 13441, the start of 754.
	    /// </summary>
	    public static string LoadString753()
	    {
	        return Cache[753] ?? ReadString(753, 13429, 12);
	    }

	    public static string LoadString754()
	    {
	        return Cache[754] ?? ReadString(754, 13441, 22);
	    }

	    public static string LoadString755()
	    {
	        return Cache[755] ?? ReadString(755, 13463, 16);
	    }

	    /// <summary>
	    /// 13479 + 35 = 13514, the start of 757.
	    /// </summary>
	    public static string LoadString756()
	    {
	        return Cache[756] ?? ReadString(756, 13479, 35);
	    }

	    public static string LoadString757()
	    {
	        return Cache[757] ?? ReadString(757, 13514, 26);
	    }

	    public static string LoadString758()
	    {
	        return Cache[758] ?? ReadString(758, 13540, 19);
	    }

	    public static string LoadString759()
	    {
	        // 13559 + 52 = 13611, the start of 760.
	        return Cache[759] ?? ReadString(759, 13559, 52);
	    }

	    public static string LoadString760()
	    {
	        // 13611 + 65 = 13676, the start of 761.
	        return Cache[760] ?? ReadString(760, 13611, 65);
	    }

	    /// <summary>
	    /// 13676 + 40 = 13716, the start of the 67-unit entry 762.
	    /// </summary>
	    public static string LoadString761()
	    {
	        return Cache[761] ?? ReadString(761, 13676, 40);
	    }

	    public static string LoadString762()
	    {
	        // 13716 + 67 = 13783, the start of 763.
	        return Cache[762] ?? ReadString(762, 13716, 67);
	    }

	    public static string LoadString763()
	    {
	        return Cache[763] ?? ReadString(763, 13783, 42);
	    }

	    public static string LoadString764()
	    {
	        // 13825 + 69 = 13894, the start of 765.
	        return Cache[764] ?? ReadString(764, 13825, 69);
	    }

	    public static string LoadString765()
	    {
	        return Cache[765] ?? ReadString(765, 13894, 25);
	    }

	    /// <summary>
	    /// 13919 + 52 = 13971, the start of 767.
	    /// </summary>
	    public static string LoadString766()
	    {
	        return Cache[766] ?? ReadString(766, 13919, 52);
	    }

	    public static string LoadString767()
	    {
	        return Cache[767] ?? ReadString(767, 13971, 43);
	    }

	    public static string LoadString768()
	    {
	        return Cache[768] ?? ReadString(768, 14014, 23);
	    }

	    public static string LoadString769()
	    {
	        // 14037 + 50 = 14087, the start of 770.
	        return Cache[769] ?? ReadString(769, 14037, 50);
	    }

	    /// <summary>
	    /// 14087 + 19 = 14106, the start of the 91-unit entry 771.
	    /// </summary>
	    public static string LoadString770()
	    {
	        return Cache[770] ?? ReadString(770, 14087, 19);
	    }

	    /// <summary>
	    /// Entry 771 is one of the longer spans at 91 units.
	    /// </summary>
	    public static string LoadString771()
	    {
	        // 14106 + 91 = 14197, the start of 772.
	        return Cache[771] ?? ReadString(771, 14106, 91);
	    }

	    public static string LoadString772()
	    {
	        // 14197 + 72 = 14269, the start of 773.
	        return Cache[772] ?? ReadString(772, 14197, 72);
	    }

	    /// <summary>
	    /// 14269 + 61 = 14330, the start of 774. Entries 771, 772 and 773 run back to back at 91,
	    /// 72 and 61 units.
	    /// </summary>
	    public static string LoadString773()
	    {
	        return Cache[773] ?? ReadString(773, 14269, 61);
	    }

	    public static string LoadString774()
	    {
	        return Cache[774] ?? ReadString(774, 14330, 28);
	    }

	    public static string LoadString775()
	    {
	        // 14358 + 55 = 14413, the start of 776.
	        return Cache[775] ?? ReadString(775, 14358, 55);
	    }

	    public static string LoadString776()
	    {
	        return Cache[776] ?? ReadString(776, 14413, 28);
	    }

	    public static string LoadString777()
	    {
	        return Cache[777] ?? ReadString(777, 14441, 39);
	    }

	    /// <summary>
	    /// 14480 + 47 = 14527, the start of 779.
	    /// </summary>
	    public static string LoadString778()
	    {
	        return Cache[778] ?? ReadString(778, 14480, 47);
	    }

	    public static string LoadString779()
	    {
	        return Cache[779] ?? ReadString(779, 14527, 27);
	    }

	    public static string LoadString780()
	    {
	        return Cache[780] ?? ReadString(780, 14554, 26);
	    }

	    /// <summary>
	    /// 14580 + 6 = 14586, the start of 782.
	    /// </summary>
	    public static string LoadString781()
	    {
	        return Cache[781] ?? ReadString(781, 14580, 6);
	    }

	    public static string LoadString782()
	    {
	        return Cache[782] ?? ReadString(782, 14586, 22);
	    }

	    public static string LoadString783()
	    {
	        return Cache[783] ?? ReadString(783, 14608, 26);
	    }

	    public static string LoadString784()
	    {
	        return Cache[784] ?? ReadString(784, 14634, 37);
	    }

	    public static string LoadString785()
	    {
	        return Cache[785] ?? ReadString(785, 14671, 40);
	    }

	    public static string LoadString786()
	    {
	        return Cache[786] ?? ReadString(786, 14711, 24);
	    }

	    /// <summary>
	    /// 14735 + 47 = 14782, the start of the two-unit entry 788.
	    /// </summary>
	    public static string LoadString787()
	    {
	        return Cache[787] ?? ReadString(787, 14735, 47);
	    }

	    public static string LoadString788()
	    {
	        // 14782 + 2 = 14784, the start of 789.
	        return Cache[788] ?? ReadString(788, 14782, 2);
	    }

	    /// <summary>
	    /// 14784 + 10 = 14794, the start of 790.
	    /// </summary>
	    public static string LoadString789()
	    {
	        return Cache[789] ?? ReadString(789, 14784, 10);
	    }

	    /// <summary>
	    /// Entries 790 to 793 are 4, 5, 7 and 20 units long. Together they carry the chain from
	    /// 14794 to 14794 + 36 = 14830, the start of 794.
	    /// </summary>
	    public static string LoadString790()
	    {
	        return Cache[790] ?? ReadString(790, 14794, 4);
	    }

	    public static string LoadString791()
	    {
	        return Cache[791] ?? ReadString(791, 14798, 5);
	    }

	    public static string LoadString792()
	    {
	        return Cache[792] ?? ReadString(792, 14803, 7);
	    }

	    public static string LoadString793()
	    {
	        return Cache[793] ?? ReadString(793, 14810, 20);
	    }

	    /// <summary>
	    /// Entry 794 spans 104 units.
	    /// </summary>
	    public static string LoadString794()
	    {
	        // 14830 + 104 = 14934, where 795 starts.
	        return Cache[794] ?? ReadString(794, 14830, 104);
	    }

	    /// <summary>
	    /// 14934 + 11 = 14945, the start of 796. 795 begins where the 104-unit entry 794 ends.
	    /// </summary>
	    public static string LoadString795()
	    {
	        return Cache[795] ?? ReadString(795, 14934, 11);
	    }

	    public static string LoadString796()
	    {
	        return Cache[796] ?? ReadString(796, 14945, 6);
	    }

	    public static string LoadString797()
	    {
	        return Cache[797] ?? ReadString(797, 14951, 10);
	    }

	    public static string LoadString798()
	    {
	        return Cache[798] ?? ReadString(798, 14961, 11);
	    }

	    public static string LoadString799()
	    {
	        return Cache[799] ?? ReadString(799, 14972, 14);
	    }

	    /// <summary>
	    /// 14986 + 16 = 15002, the start of 801.
	    /// </summary>
	    public static string LoadString800()
	    {
	        return Cache[800] ?? ReadString(800, 14986, 16);
	    }

	    public static string LoadString801()
	    {
	        return Cache[801] ?? ReadString(801, 15002, 17);
	    }

	    /// <summary>
	    /// A 3-unit span: 15019 + 3 = 15022, the start of 803.
	    /// </summary>
	    public static string LoadString802()
	    {
	        return Cache[802] ?? ReadString(802, 15019, 3);
	    }

	    public static string LoadString803()
	    {
	        return Cache[803] ?? ReadString(803, 15022, 23);
	    }

	    public static string LoadString804()
	    {
	        return Cache[804] ?? ReadString(804, 15045, 24);
	    }

	    public static string LoadString805()
	    {
	        return Cache[805] ?? ReadString(805, 15069, 19);
	    }

	    public static string LoadString806()
	    {
	        return Cache[806] ?? ReadString(806, 15088, 31);
	    }

	    public static string LoadString807()
	    {
	        return Cache[807] ?? ReadString(807, 15119, 22);
	    }

	    public static string LoadString808()
	    {
	        return Cache[808] ?? ReadString(808, 15141, 32);
	    }

	    /// <summary>
	    /// 15173 + 14 = 15187, the start of 810.
	    /// </summary>
	    public static string LoadString809()
	    {
	        return Cache[809] ?? ReadString(809, 15173, 14);
	    }

	    public static string LoadString810()
	    {
	        return Cache[810] ?? ReadString(810, 15187, 29);
	    }

	    public static string LoadString811()
	    {
	        return Cache[811] ?? ReadString(811, 15216, 16);
	    }

	    public static string LoadString812()
	    {
	        return Cache[812] ?? ReadString(812, 15232, 9);
	    }

	    public static string LoadString813()
	    {
	        // 15241 + 49 = 15290, the start of 814.
	        return Cache[813] ?? ReadString(813, 15241, 49);
	    }

	    /// <summary>
	    /// 15290 + 46 = 15336, the start of 815. 814 follows the 49-unit entry 813, so these are
	    /// two long spans in a row.
	    /// </summary>
	    public static string LoadString814()
	    {
	        return Cache[814] ?? ReadString(814, 15290, 46);
	    }

	    public static string LoadString815()
	    {
	        return Cache[815] ?? ReadString(815, 15336, 7);
	    }

	    public static string LoadString816()
	    {
	        return Cache[816] ?? ReadString(816, 15343, 13);
	    }

	    public static string LoadString817()
	    {
	        return Cache[817] ?? ReadString(817, 15356, 20);
	    }

	    /// <summary>
	    /// 15376 + 4 = 15380, the start of 819.
	    /// </summary>
	    public static string LoadString818()
	    {
	        return Cache[818] ?? ReadString(818, 15376, 4);
	    }

	    public static string LoadString819()
	    {
	        return Cache[819] ?? ReadString(819, 15380, 7);
	    }

	    public static string LoadString820()
	    {
	        return Cache[820] ?? ReadString(820, 15387, 12);
	    }

	    public static string LoadString821()
	    {
	        return Cache[821] ?? ReadString(821, 15399, 8);
	    }

	    public static string LoadString822()
	    {
	        return Cache[822] ?? ReadString(822, 15407, 6);
	    }

	    public static string LoadString823()
	    {
	        return Cache[823] ?? ReadString(823, 15413, 10);
	    }

	    /// <summary>
	    /// 15423 + 18 = 15441, the start of 825.
	    /// </summary>
	    public static string LoadString824()
	    {
	        return Cache[824] ?? ReadString(824, 15423, 18);
	    }

	    public static string LoadString825()
	    {
	        return Cache[825] ?? ReadString(825, 15441, 9);
	    }

	    public static string LoadString826()
	    {
	        return Cache[826] ?? ReadString(826, 15450, 11);
	    }

	    public static string LoadString827()
	    {
	        return Cache[827] ?? ReadString(827, 15461, 10);
	    }

	    public static string LoadString828()
	    {
	        return Cache[828] ?? ReadString(828, 15471, 18);
	    }

	    public static string LoadString829()
	    {
	        return Cache[829] ?? ReadString(829, 15489, 13);
	    }

	    /// <summary>
	    /// 15502 + 8 = 15510, the start of 831.
	    /// </summary>
	    public static string LoadString830()
	    {
	        return Cache[830] ?? ReadString(830, 15502, 8);
	    }

	    public static string LoadString831()
	    {
	        return Cache[831] ?? ReadString(831, 15510, 18);
	    }

	    public static string LoadString832()
	    {
	        return Cache[832] ?? ReadString(832, 15528, 19);
	    }

	    public static string LoadString833()
	    {
	        return Cache[833] ?? ReadString(833, 15547, 16);
	    }

	    public static string LoadString834()
	    {
	        return Cache[834] ?? ReadString(834, 15563, 14);
	    }

	    public static string LoadString835()
	    {
	        return Cache[835] ?? ReadString(835, 15577, 11);
	    }

	    public static string LoadString836()
	    {
	        return Cache[836] ?? ReadString(836, 15588, 20);
	    }

	    /// <summary>
	    /// 15608 + 14 = 15622, the start of 838.
	    /// </summary>
	    public static string LoadString837()
	    {
	        return Cache[837] ?? ReadString(837, 15608, 14);
	    }

	    public static string LoadString838()
	    {
	        return Cache[838] ?? ReadString(838, 15622, 6);
	    }

	    public static string LoadString839()
	    {
	        return Cache[839] ?? ReadString(839, 15628, 20);
	    }

	    public static string LoadString840()
	    {
	        return Cache[840] ?? ReadString(840, 15648, 11);
	    }

	    public static string LoadString841()
	    {
	        return Cache[841] ?? ReadString(841, 15659, 29);
	    }

	    public static string LoadString842()
	    {
	        return Cache[842] ?? ReadString(842, 15688, 6);
	    }

	    public static string LoadString843()
	    {
	        return Cache[843] ?? ReadString(843, 15694, 15);
	    }

	    public static string LoadString844()
	    {
	        return Cache[844] ?? ReadString(844, 15709, 11);
	    }

	    /// <summary>
	    /// 15720 + 38 = 15758, the start of 846.
	    /// </summary>
	    public static string LoadString845()
	    {
	        return Cache[845] ?? ReadString(845, 15720, 38);
	    }

	    public static string LoadString846()
	    {
	        return Cache[846] ?? ReadString(846, 15758, 26);
	    }

	    public static string LoadString847()
	    {
	        return Cache[847] ?? ReadString(847, 15784, 21);
	    }

	    /// <summary>
	    /// 15805 + 3 = 15808, the start of the 90-unit entry 849.
	    /// </summary>
	    public static string LoadString848()
	    {
	        return Cache[848] ?? ReadString(848, 15805, 3);
	    }

	    /// <summary>
	    /// Entry 849 spans 90 units.
	    /// </summary>
	    public static string LoadString849()
	    {
	        // 15808 + 90 = 15898, the start of 850.
	        return Cache[849] ?? ReadString(849, 15808, 90);
	    }

	    public static string LoadString850()
	    {
	        return Cache[850] ?? ReadString(850, 15898, 13);
	    }

	    public static string LoadString851()
	    {
	        return Cache[851] ?? ReadString(851, 15911, 24);
	    }

	    public static string LoadString852()
	    {
	        return Cache[852] ?? ReadString(852, 15935, 20);
	    }

	    public static string LoadString853()
	    {
	        return Cache[853] ?? ReadString(853, 15955, 9);
	    }

	    /// <summary>
	    /// 15964 + 16 = 15980, the start of 855.
	    /// </summary>
	    public static string LoadString854()
	    {
	        return Cache[854] ?? ReadString(854, 15964, 16);
	    }

	    public static string LoadString855()
	    {
	        return Cache[855] ?? ReadString(855, 15980, 4);
	    }

	    public static string LoadString856()
	    {
	        return Cache[856] ?? ReadString(856, 15984, 10);
	    }

	    public static string LoadString857()
	    {
	        // 15994 + 60 = 16054, the start of 858.
	        return Cache[857] ?? ReadString(857, 15994, 60);
	    }

	    /// <summary>
	    /// 16054 + 3 = 16057, the start of 859. 858 sits right after the 60-unit entry 857.
	    /// </summary>
	    public static string LoadString858()
	    {
	        return Cache[858] ?? ReadString(858, 16054, 3);
	    }

	    public static string LoadString859()
	    {
	        return Cache[859] ?? ReadString(859, 16057, 16);
	    }

	    /// <summary>
	    /// 16073 + 46 = 16119, the start of 861.
	    /// </summary>
	    public static string LoadString860()
	    {
	        return Cache[860] ?? ReadString(860, 16073, 46);
	    }

	    public static string LoadString861()
	    {
	        return Cache[861] ?? ReadString(861, 16119, 22);
	    }

	    public static string LoadString862()
	    {
	        return Cache[862] ?? ReadString(862, 16141, 10);
	    }

	    public static string LoadString863()
	    {
	        return Cache[863] ?? ReadString(863, 16151, 16);
	    }

	    /// <summary>
	    /// Entry 864 spans 152 units.
	    /// </summary>
	    public static string LoadString864()
	    {
	        // 16167 + 152 = 16319, the start of 865.
	        return Cache[864] ?? ReadString(864, 16167, 152);
	    }

	    /// <summary>
	    /// Entry 865 begins at 16319, where the 152-unit span of 864 ends. It takes 6 units to
	    /// 16325.
	    /// </summary>
	    public static string LoadString865()
	    {
	        return Cache[865] ?? ReadString(865, 16319, 6);
	    }

	    public static string LoadString866()
	    {
	        return Cache[866] ?? ReadString(866, 16325, 7);
	    }

	    public static string LoadString867()
	    {
	        return Cache[867] ?? ReadString(867, 16332, 12);
	    }

	    public static string LoadString868()
	    {
	        return Cache[868] ?? ReadString(868, 16344, 6);
	    }

	    /// <summary>
	    /// From 869 to 876 the lengths are 12, 14, 11, 9, 11, 10, 11 and 15. Their sum of 93 moves
	    /// the start from 16350 to 16443, where 877 begins.
	    /// </summary>
	    public static string LoadString869()
	    {
	        return Cache[869] ?? ReadString(869, 16350, 12);
	    }

	    public static string LoadString870()
	    {
	        return Cache[870] ?? ReadString(870, 16362, 14);
	    }

	    public static string LoadString871()
	    {
	        return Cache[871] ?? ReadString(871, 16376, 11);
	    }

	    public static string LoadString872()
	    {
	        return Cache[872] ?? ReadString(872, 16387, 9);
	    }

	    public static string LoadString873()
	    {
	        return Cache[873] ?? ReadString(873, 16396, 11);
	    }

	    public static string LoadString874()
	    {
	        return Cache[874] ?? ReadString(874, 16407, 10);
	    }

	    public static string LoadString875()
	    {
	        return Cache[875] ?? ReadString(875, 16417, 11);
	    }

	    public static string LoadString876()
	    {
	        return Cache[876] ?? ReadString(876, 16428, 15);
	    }

	    public static string LoadString877()
	    {
	        // 16443 + 48 = 16491, the start of 878.
	        return Cache[877] ?? ReadString(877, 16443, 48);
	    }

	    /// <summary>
	    /// Entries 878 and 879 are two long spans in a row, 100 and 116 units.
	    /// </summary>
	    public static string LoadString878()
	    {
	        // 16491 + 100 = 16591, the start of 879.
	        return Cache[878] ?? ReadString(878, 16491, 100);
	    }

	    public static string LoadString879()
	    {
	        // 16591 + 116 = 16707, the start of 880.
	        return Cache[879] ?? ReadString(879, 16591, 116);
	    }

	    /// <summary>
	    /// 16707 + 5 = 16712, the start of 881. 880 comes right after the 116-unit entry 879.
	    /// </summary>
	    public static string LoadString880()
	    {
	        return Cache[880] ?? ReadString(880, 16707, 5);
	    }

	    public static string LoadString881()
	    {
	        return Cache[881] ?? ReadString(881, 16712, 34);
	    }

	    public static string LoadString882()
	    {
	        return Cache[882] ?? ReadString(882, 16746, 12);
	    }

	    /// <summary>
	    /// Entries 883 and 884 both have length 20: 16758 + 20 = 16778, then 16778 + 20 = 16798.
	    /// </summary>
	    public static string LoadString883()
	    {
	        return Cache[883] ?? ReadString(883, 16758, 20);
	    }

	    public static string LoadString884()
	    {
	        return Cache[884] ?? ReadString(884, 16778, 20);
	    }

	    public static string LoadString885()
	    {
	        return Cache[885] ?? ReadString(885, 16798, 7);
	    }

	    public static string LoadString886()
	    {
	        return Cache[886] ?? ReadString(886, 16805, 5);
	    }

	    public static string LoadString887()
	    {
	        return Cache[887] ?? ReadString(887, 16810, 15);
	    }

	    public static string LoadString888()
	    {
	        return Cache[888] ?? ReadString(888, 16825, 7);
	    }

	    public static string LoadString889()
	    {
	        return Cache[889] ?? ReadString(889, 16832, 5);
	    }

	    public static string LoadString890()
	    {
	        return Cache[890] ?? ReadString(890, 16837, 10);
	    }

	    /// <summary>
	    /// 16847 + 12 = 16859, the start of the 450-unit entry 892.
	    /// </summary>
	    public static string LoadString891()
	    {
	        return Cache[891] ?? ReadString(891, 16847, 12);
	    }

	    /// <summary>
	    /// Entry 892 spans 450 units, the second largest in this file.
	    /// </summary>
	    public static string LoadString892()
	    {
	        // 16859 + 450 = 17309, the start of 893. An error in this length would misplace every
	        // entry from 893 to 967.
	        return Cache[892] ?? ReadString(892, 16859, 450);
	    }

	    /// <summary>
	    /// Entry 893 starts at 17309, the end of 892, and spans 4 units to 17313.
	    /// </summary>
	    public static string LoadString893()
	    {
	        return Cache[893] ?? ReadString(893, 17309, 4);
	    }

	    public static string LoadString894()
	    {
	        return Cache[894] ?? ReadString(894, 17313, 16);
	    }

	    public static string LoadString895()
	    {
	        return Cache[895] ?? ReadString(895, 17329, 11);
	    }

	    /// <summary>
	    /// Entries 896 and 897 both span 6 units, so the start steps from 17340 to 17346 to 17352.
	    /// </summary>
	    public static string LoadString896()
	    {
	        return Cache[896] ?? ReadString(896, 17340, 6);
	    }

	    public static string LoadString897()
	    {
	        return Cache[897] ?? ReadString(897, 17346, 6);
	    }

	    public static string LoadString898()
	    {
	        return Cache[898] ?? ReadString(898, 17352, 11);
	    }

	    /// <summary>
	    /// 17363 + 35 = 17398, the start of 900.
	    /// </summary>
	    public static string LoadString899()
	    {
	        return Cache[899] ?? ReadString(899, 17363, 35);
	    }

	    public static string LoadString900()
	    {
	        return Cache[900] ?? ReadString(900, 17398, 24);
	    }

	    public static string LoadString901()
	    {
	        return Cache[901] ?? ReadString(901, 17422, 11);
	    }

	    public static string LoadString902()
	    {
	        return Cache[902] ?? ReadString(902, 17433, 15);
	    }

	    public static string LoadString903()
	    {
	        return Cache[903] ?? ReadString(903, 17448, 12);
	    }

	    public static string LoadString904()
	    {
	        return Cache[904] ?? ReadString(904, 17460, 14);
	    }

	    public static string LoadString905()
	    {
	        return Cache[905] ?? ReadString(905, 17474, 4);
	    }

	    public static string LoadString906()
	    {
	        return Cache[906] ?? ReadString(906, 17478, 16);
	    }

	    /// <summary>
	    /// 17494 + 22 = 17516, the start of 908.
	    /// </summary>
	    public static string LoadString907()
	    {
	        return Cache[907] ?? ReadString(907, 17494, 22);
	    }

	    public static string LoadString908()
	    {
	        return Cache[908] ?? ReadString(908, 17516, 8);
	    }

	    /// <summary>
	    /// Entries 909 and 912 both span 95 units.
	    /// </summary>
	    public static string LoadString909()
	    {
	        // 17524 + 95 = 17619, the start of 910.
	        return Cache[909] ?? ReadString(909, 17524, 95);
	    }

	    public static string LoadString910()
	    {
	        // 17619 + 54 = 17673, the start of 911.
	        return Cache[910] ?? ReadString(910, 17619, 54);
	    }

	    /// <summary>
	    /// 17673 + 52 = 17725, the start of 912. Entries 909 to 912 are four spans in a row of more
	    /// than 50 units.
	    /// </summary>
	    public static string LoadString911()
	    {
	        return Cache[911] ?? ReadString(911, 17673, 52);
	    }

	    public static string LoadString912()
	    {
	        // 17725 + 95 = 17820, the start of 913.
	        return Cache[912] ?? ReadString(912, 17725, 95);
	    }

	    public static string LoadString913()
	    {
	        return Cache[913] ?? ReadString(913, 17820, 24);
	    }

	    public static string LoadString914()
	    {
	        return Cache[914] ?? ReadString(914, 17844, 29);
	    }

	    /// <summary>
	    /// Entries 915 and 917 both have length 3: 17873 + 3 = 17876 and 17885 + 3 = 17888.
	    /// </summary>
	    public static string LoadString915()
	    {
	        return Cache[915] ?? ReadString(915, 17873, 3);
	    }

	    public static string LoadString916()
	    {
	        return Cache[916] ?? ReadString(916, 17876, 9);
	    }

	    public static string LoadString917()
	    {
	        return Cache[917] ?? ReadString(917, 17885, 3);
	    }

	    public static string LoadString918()
	    {
	        return Cache[918] ?? ReadString(918, 17888, 20);
	    }

	    public static string LoadString919()
	    {
	        // 17908 + 44 = 17952, the start of 920.
	        return Cache[919] ?? ReadString(919, 17908, 44);
	    }

	    public static string LoadString920()
	    {
	        return Cache[920] ?? ReadString(920, 17952, 14);
	    }

	    public static string LoadString921()
	    {
	        return Cache[921] ?? ReadString(921, 17966, 18);
	    }

	    public static string LoadString922()
	    {
	        return Cache[922] ?? ReadString(922, 17984, 12);
	    }

	    public static string LoadString923()
	    {
	        return Cache[923] ?? ReadString(923, 17996, 27);
	    }

	    public static string LoadString924()
	    {
	        return Cache[924] ?? ReadString(924, 18023, 15);
	    }

	    public static string LoadString925()
	    {
	        return Cache[925] ?? ReadString(925, 18038, 7);
	    }

	    public static string LoadString926()
	    {
	        return Cache[926] ?? ReadString(926, 18045, 6);
	    }

	    public static string LoadString927()
	    {
	        return Cache[927] ?? ReadString(927, 18051, 5);
	    }

	    public static string LoadString928()
	    {
	        return Cache[928] ?? ReadString(928, 18056, 14);
	    }

	    /// <summary>
	    /// 18070 + 46 = 18116, the start of 930.
	    /// </summary>
	    public static string LoadString929()
	    {
	        return Cache[929] ?? ReadString(929, 18070, 46);
	    }

	    public static string LoadString930()
	    {
	        return Cache[930] ?? ReadString(930, 18116, 11);
	    }

	    /// <summary>
	    /// 18127 + 36 = 18163, the start of 932.
	    /// </summary>
	    public static string LoadString931()
	    {
	        return Cache[931] ?? ReadString(931, 18127, 36);
	    }

	    public static string LoadString932()
	    {
	        return Cache[932] ?? ReadString(932, 18163, 5);
	    }

	    public static string LoadString933()
	    {
	        return Cache[933] ?? ReadString(933, 18168, 29);
	    }

	    public static string LoadString934()
	    {
	        return Cache[934] ?? ReadString(934, 18197, 10);
	    }

	    public static string LoadString935()
	    {
	        return Cache[935] ?? ReadString(935, 18207, 11);
	    }

	    public static string LoadString936()
	    {
	        return Cache[936] ?? ReadString(936, 18218, 22);
	    }

	    public static string LoadString937()
	    {
	        // 18240 + 42 = 18282, the start of 938.
	        return Cache[937] ?? ReadString(937, 18240, 42);
	    }

	    public static string LoadString938()
	    {
	        return Cache[938] ?? ReadString(938, 18282, 5);
	    }

	    public static string LoadString939()
	    {
	        return Cache[939] ?? ReadString(939, 18287, 18);
	    }

	    /// <summary>
	    /// 18305 + 14 = 18319, the start of the 988-unit entry 941.
	    /// </summary>
	    public static string LoadString940()
	    {
	        return Cache[940] ?? ReadString(940, 18305, 14);
	    }

	    /// <summary>
	    /// Entry 941 is the largest span here at 988 units. That is more than an eighth of the 7351
	    /// units that this file's entries cover, from 12350 to 19701.
	    /// </summary>
	    public static string LoadString941()
	    {
	        // 18319 + 988 = 19307, the start of 942. Every later offset in this file depends on
	        // this length being exact.
	        return Cache[941] ?? ReadString(941, 18319, 988);
	    }

	    /// <summary>
	    /// Entry 942 begins at 19307, the end of 941, and takes 9 units to 19316.
	    /// </summary>
	    public static string LoadString942()
	    {
	        return Cache[942] ?? ReadString(942, 19307, 9);
	    }

	    public static string LoadString943()
	    {
	        return Cache[943] ?? ReadString(943, 19316, 3);
	    }

	    public static string LoadString944()
	    {
	        return Cache[944] ?? ReadString(944, 19319, 9);
	    }

	    public static string LoadString945()
	    {
	        return Cache[945] ?? ReadString(945, 19328, 8);
	    }

	    public static string LoadString946()
	    {
	        return Cache[946] ?? ReadString(946, 19336, 11);
	    }

	    public static string LoadString947()
	    {
	        return Cache[947] ?? ReadString(947, 19347, 17);
	    }

	    /// <summary>
	    /// 19364 + 26 = 19390, the start of 949.
	    /// </summary>
	    public static string LoadString948()
	    {
	        return Cache[948] ?? ReadString(948, 19364, 26);
	    }

	    public static string LoadString949()
	    {
	        // 19390 + 61 = 19451, the start of 950.
	        return Cache[949] ?? ReadString(949, 19390, 61);
	    }

	    public static string LoadString950()
	    {
	        return Cache[950] ?? ReadString(950, 19451, 15);
	    }

	    /// <summary>
	    /// 19466 + 20 = 19486, the start of 952, the first of three 3-unit entries.
	    /// </summary>
	    public static string LoadString951()
	    {
	        return Cache[951] ?? ReadString(951, 19466, 20);
	    }

	    /// <summary>
	    /// Entries 952, 953 and 954 each span 3 units, so their starts step by 3: 19486, 19489,
	    /// 19492.
	    /// </summary>
	    public static string LoadString952()
	    {
	        return Cache[952] ?? ReadString(952, 19486, 3);
	    }

	    public static string LoadString953()
	    {
	        return Cache[953] ?? ReadString(953, 19489, 3);
	    }

	    public static string LoadString954()
	    {
	        return Cache[954] ?? ReadString(954, 19492, 3);
	    }

	    public static string LoadString955()
	    {
	        // 19495 is where 954 ends, since 19492 + 3 = 19495.
	        return Cache[955] ?? ReadString(955, 19495, 4);
	    }

	    public static string LoadString956()
	    {
	        return Cache[956] ?? ReadString(956, 19499, 25);
	    }

	    public static string LoadString957()
	    {
	        return Cache[957] ?? ReadString(957, 19524, 19);
	    }

	    public static string LoadString958()
	    {
	        return Cache[958] ?? ReadString(958, 19543, 30);
	    }

	    public static string LoadString959()
	    {
	        return Cache[959] ?? ReadString(959, 19573, 14);
	    }

	    /// <summary>
	    /// 19587 + 8 = 19595, the start of 961.
	    /// </summary>
	    public static string LoadString960()
	    {
	        return Cache[960] ?? ReadString(960, 19587, 8);
	    }

	    public static string LoadString961()
	    {
	        return Cache[961] ?? ReadString(961, 19595, 6);
	    }

	    public static string LoadString962()
	    {
	        return Cache[962] ?? ReadString(962, 19601, 9);
	    }

	    public static string LoadString963()
	    {
	        return Cache[963] ?? ReadString(963, 19610, 6);
	    }

	    /// <summary>
	    /// 19616 + 32 = 19648, the start of 965.
	    /// </summary>
	    public static string LoadString964()
	    {
	        return Cache[964] ?? ReadString(964, 19616, 32);
	    }

	    public static string LoadString965()
	    {
	        return Cache[965] ?? ReadString(965, 19648, 30);
	    }

	    public static string LoadString966()
	    {
	        return Cache[966] ?? ReadString(966, 19678, 14);
	    }

	    /// <summary>
	    /// Entry 967's span ends at 19692 + 9 = 19701, where entry 968 starts.
	    /// </summary>
	    public static string LoadString967()
	    {
	        // Within this file the spans run without gaps from 12350 on. Each start equals the
	        // previous start plus the previous length.
	        return Cache[967] ?? ReadString(967, 19692, 9);
	    }

	    /// <summary>
	    /// BJ is the first accessor without a LoadString name. It still follows the same null check
	    /// on its own slot, 968. Its start, 19701, is where entry 967 ends, and 19701 + 41 = 19742
	    /// is the start of 969.
	    /// </summary>
	    public static string BJ()
	    {
	        return Cache[968] ?? ReadString(968, 19701, 41);
	    }

	    public static string Bj()
	    {
	        return Cache[969] ?? ReadString(969, 19742, 7);
	    }

	    /// <summary>
	    /// 19749 + 41 = 19790, the start of 971. Entries 968, 970 and 972 all have length 41.
	    /// </summary>
	    public static string Bu()
	    {
	        return Cache[970] ?? ReadString(970, 19749, 41);
	    }

	    public static string FE()
	    {
	        return Cache[971] ?? ReadString(971, 19790, 34);
	    }

	    public static string FF()
	    {
	        return Cache[972] ?? ReadString(972, 19824, 41);
	    }

	    /// <summary>
	    /// 19865 + 48 = 19913, the start of 974. At 48 units this is the longest span from 968 to
	    /// 1014.
	    /// </summary>
	    public static string FG()
	    {
	        return Cache[973] ?? ReadString(973, 19865, 48);
	    }

	    public static string FH()
	    {
	        return Cache[974] ?? ReadString(974, 19913, 12);
	    }

	    public static string Fe()
	    {
	        return Cache[975] ?? ReadString(975, 19925, 43);
	    }

	    public static string Ff()
	    {
	        return Cache[976] ?? ReadString(976, 19968, 7);
	    }

	    public static string Fg()
	    {
	        return Cache[977] ?? ReadString(977, 19975, 14);
	    }

	    /// <summary>
	    /// 19989 + 40 = 20029, the start of 979.
	    /// </summary>
	    public static string GK()
	    {
	        return Cache[978] ?? ReadString(978, 19989, 40);
	    }

	    public static string GM()
	    {
	        return Cache[979] ?? ReadString(979, 20029, 11);
	    }

	    public static string GN()
	    {
	        return Cache[980] ?? ReadString(980, 20040, 18);
	    }

	    public static string Gm()
	    {
	        return Cache[981] ?? ReadString(981, 20058, 20);
	    }

	    public static string Gn()
	    {
	        return Cache[982] ?? ReadString(982, 20078, 27);
	    }

	    public static string Jp()
	    {
	        return Cache[983] ?? ReadString(983, 20105, 19);
	    }

	    /// <summary>
	    /// 20124 + 30 = 20154, the start of 985.
	    /// </summary>
	    public static string M()
	    {
	        return Cache[984] ?? ReadString(984, 20124, 30);
	    }

	    public static string P()
	    {
	        return Cache[985] ?? ReadString(985, 20154, 8);
	    }

	    public static string Q()
	    {
	        return Cache[986] ?? ReadString(986, 20162, 15);
	    }

	    public static string R()
	    {
	        return Cache[987] ?? ReadString(987, 20177, 22);
	    }

	    public static string S()
	    {
	        return Cache[988] ?? ReadString(988, 20199, 29);
	    }

	    /// <summary>
	    /// 20228 + 36 = 20264, the start of 990.
	    /// </summary>
	    public static string T()
	    {
	        return Cache[989] ?? ReadString(989, 20228, 36);
	    }

	    public static string V()
	    {
	        return Cache[990] ?? ReadString(990, 20264, 7);
	    }

	    public static string W()
	    {
	        return Cache[991] ?? ReadString(991, 20271, 14);
	    }

	    public static string ak()
	    {
	        return Cache[992] ?? ReadString(992, 20285, 16);
	    }

	    public static string au()
	    {
	        return Cache[993] ?? ReadString(993, 20301, 43);
	    }

	    /// <summary>
	    /// 20344 + 21 = 20365, the start of 995.
	    /// </summary>
	    public static string cK()
	    {
	        return Cache[994] ?? ReadString(994, 20344, 21);
	    }

	    public static string cL()
	    {
	        return Cache[995] ?? ReadString(995, 20365, 28);
	    }

	    public static string cb()
	    {
	        return Cache[996] ?? ReadString(996, 20393, 10);
	    }

	    public static string cj()
	    {
	        return Cache[997] ?? ReadString(997, 20403, 23);
	    }

	    public static string ck()
	    {
	        return Cache[998] ?? ReadString(998, 20426, 30);
	    }

	    /// <summary>
	    /// 20456 + 44 = 20500, the start of 1000.
	    /// </summary>
	    public static string gi()
	    {
	        return Cache[999] ?? ReadString(999, 20456, 44);
	    }

	    public static string iS()
	    {
	        return Cache[1000] ?? ReadString(1000, 20500, 33);
	    }

	    public static string iT()
	    {
	        return Cache[1001] ?? ReadString(1001, 20533, 40);
	    }

	    public static string iU()
	    {
	        return Cache[1002] ?? ReadString(1002, 20573, 47);
	    }

	    public static string iV()
	    {
	        return Cache[1003] ?? ReadString(1003, 20620, 11);
	    }

	    public static string iX()
	    {
	        return Cache[1004] ?? ReadString(1004, 20631, 25);
	    }

	    public static string @is()
	    {
	        return Cache[1005] ?? ReadString(1005, 20656, 17);
	    }

	    /// <summary>
	    /// 20673 + 6 = 20679, the start of 1007. At 6 units this is the shortest span from 968 to
	    /// 1014.
	    /// </summary>
	    public static string it()
	    {
	        return Cache[1006] ?? ReadString(1006, 20673, 6);
	    }

	    public static string iu()
	    {
	        return Cache[1007] ?? ReadString(1007, 20679, 13);
	    }

	    public static string o()
	    {
	        return Cache[1008] ?? ReadString(1008, 20692, 10);
	    }

	    /// <summary>
	    /// Entries 1009 to 1012 grow by 7 units each, at 17, 24, 31 and 38. Their starts are 20702,
	    /// 20719, 20743 and 20774.
	    /// </summary>
	    public static string p()
	    {
	        return Cache[1009] ?? ReadString(1009, 20702, 17);
	    }

	    public static string q()
	    {
	        return Cache[1010] ?? ReadString(1010, 20719, 24);
	    }

	    public static string r()
	    {
	        return Cache[1011] ?? ReadString(1011, 20743, 31);
	    }

	    public static string s()
	    {
	        return Cache[1012] ?? ReadString(1012, 20774, 38);
	    }

	    public static string u()
	    {
	        return Cache[1013] ?? ReadString(1013, 20812, 9);
	    }

	    /// <summary>
	    /// Entry 1014 is the last one. It is the highest index the 1015-slot array allows, and its
	    /// span ends at 20821 + 16 = 20837. A further entry needs a larger Cache, because indexing
	    /// slot 1015 throws IndexOutOfRangeException.
	    /// </summary>
	    public static string v()
	    {
	        return Cache[1014] ?? ReadString(1014, 20821, 16);
	    }

	    // Stand-in: the packed data behind this table is missing. ReadString reads, decodes and
	    // holds nothing; it puts string.Empty in the entry's slot and returns it.
	    static readonly string[] Cache = new string[1015];

	    /// <summary>
	    /// Stores a value in Cache[index] and returns that same value, and this is what lets each
	    /// accessor's ?? work as a cache. After the first call for an index fills the slot, the
	    /// next call finds it non-null and returns it without coming here. If this method ever
	    /// stored null, the slot would stay empty and every call for that index would reach
	    /// ReadString again.
	    /// </summary>
	    static string ReadString(int index, int start, int length)
	    {
	        // An assignment expression yields the value it assigned, so this one statement both
	        // fills the slot and returns the value. A return without the store would leave the
	        // slot null and send every later call for this index back here.
	        return Cache[index] = string.Empty;
	    }
	}
}
