/*
 * Serves indexed strings from a shared cache, with one static accessor per index that returns its
 * slot of the Strings array and calls ReadString only while that slot is null. As shown,
 * ReadString writes string.Empty into the slot it is given and returns that value, so the first
 * call for an index stores an empty string and later calls stop at the null check. The start
 * offsets passed along form a single chain from 33127 to 55637, each start equal to the one before
 * plus its length. The last accessor, E, continues that chain at index 1397, and Strings has 1398
 * elements, so 1397 is the highest index the array accepts.
 */
namespace Localization
{
	internal partial class ErrorMessages
	{
		/// <summary>
		/// Every accessor in this file has the same shape. It reads the slot of Strings at its own
		/// index and returns it whenever that slot is non-null. Only on null does it call
		/// ReadString, passing the same index, a start offset and a length into the packed data.
		/// The index appears twice in each body and a third time in the method name, and all three
		/// must agree. Otherwise the method checks one slot but reads the span meant for another.
		/// Indices run from 1061 to 1396 here with no gaps.
		/// </summary>
		public static string GetString1061()
		{
			// The spans sit end to end: each start offset is the previous start plus the previous
			// length. This one runs from 33127 for 23, so it ends at 33150, which is exactly where
			// GetString1062 begins.
			return ErrorMessages.Strings[1061] ?? ErrorMessages.ReadString(1061, 33127, 23);
		}

		/// <summary>
		/// Index 1062 is read first and passed second. ReadString as shown writes only into the
		/// slot whose index it receives, so the slot checked and the slot filled are the same only
		/// while these two numbers match.
		/// </summary>
		public static string GetString1062()
		{
			// Here 33150 + 76 = 33226, the start used by GetString1063. If a length anywhere
			// changes, every later start must move by the same difference. Otherwise the next span
			// begins inside this one, or a gap is left between them.
			return ErrorMessages.Strings[1062] ?? ErrorMessages.ReadString(1062, 33150, 76);
		}

		/// <summary>
		/// From 33127 up to this span's start at 33226, the two earlier entries have used 23 + 76 =
		/// 99 units.
		/// </summary>
		public static string GetString1063()
		{
			// Here 33226 + 69 = 33295, which feeds GetString1064. Reordering these methods is
			// harmless, but the offsets themselves must keep following the layout of the packed
			// data.
			return ErrorMessages.Strings[1063] ?? ErrorMessages.ReadString(1063, 33226, 69);
		}

		public static string GetString1064()
		{
			// 33295 + 49 = 33344, which is the start passed by GetString1065, so this 49 and that
			// 33344 must change together.
			return ErrorMessages.Strings[1064] ?? ErrorMessages.ReadString(1064, 33295, 49);
		}

		/// <summary>
		/// On the first call slot 1065 is null, because a new string array starts with every
		/// element null, so control reaches ReadString, which stores string.Empty there. The second
		/// call finds that empty string and returns it at once.
		/// </summary>
		public static string GetString1065()
		{
			// The ?? operator falls through only on null. A slot already holding any string, even
			// one of length zero, is returned without calling ReadString.
			return ErrorMessages.Strings[1065] ?? ErrorMessages.ReadString(1065, 33344, 16);
		}

		public static string GetString1066()
		{
			// 33360 + 65 = 33425, the start of GetString1067.
			return ErrorMessages.Strings[1066] ?? ErrorMessages.ReadString(1066, 33360, 65);
		}

		public static string GetString1067()
		{
			// 33425 + 17 = 33442, where GetString1068 begins.
			return ErrorMessages.Strings[1067] ?? ErrorMessages.ReadString(1067, 33425, 17);
		}

		public static string GetString1068()
		{
			// This and GetString1069 both read 23 units: 33442 + 23 = 33465 and 33465 + 23 =
			// 33488, the start of GetString1070.
			return ErrorMessages.Strings[1068] ?? ErrorMessages.ReadString(1068, 33442, 23);
		}

		public static string GetString1069()
		{
			return ErrorMessages.Strings[1069] ?? ErrorMessages.ReadString(1069, 33465, 23);
		}

		public static string GetString1070()
		{
			// This span runs 33488 + 71 = 33559. The next three entries all have length 24, at
			// 33559, 33583 and 33607. Equal lengths do not mean shared text, because each has its
			// own start.
			return ErrorMessages.Strings[1070] ?? ErrorMessages.ReadString(1070, 33488, 71);
		}

		public static string GetString1071()
		{
			return ErrorMessages.Strings[1071] ?? ErrorMessages.ReadString(1071, 33559, 24);
		}

		public static string GetString1072()
		{
			// If this body checked Strings[1072] but passed 1073 to ReadString, slot 1072 would
			// stay null, since ReadString fills only the slot it is given, and every call would
			// fall through to ReadString again.
			return ErrorMessages.Strings[1072] ?? ErrorMessages.ReadString(1072, 33583, 24);
		}

		public static string GetString1073()
		{
			return ErrorMessages.Strings[1073] ?? ErrorMessages.ReadString(1073, 33607, 24);
		}

		public static string GetString1074()
		{
			// This 77-unit span follows the three 24-unit ones: 33631 + 77 = 33708, where
			// GetString1075 begins.
			return ErrorMessages.Strings[1074] ?? ErrorMessages.ReadString(1074, 33631, 77);
		}

		public static string GetString1075()
		{
			// 33708 + 24 = 33732, the start of GetString1076.
			return ErrorMessages.Strings[1075] ?? ErrorMessages.ReadString(1075, 33708, 24);
		}

		public static string GetString1076()
		{
			// 33732 + 51 = 33783 feeds GetString1077, and 33783 + 50 = 33833 then feeds
			// GetString1078.
			return ErrorMessages.Strings[1076] ?? ErrorMessages.ReadString(1076, 33732, 51);
		}

		public static string GetString1077()
		{
			return ErrorMessages.Strings[1077] ?? ErrorMessages.ReadString(1077, 33783, 50);
		}

		public static string GetString1078()
		{
			// 33833 + 67 = 33900, the start of GetString1079.
			return ErrorMessages.Strings[1078] ?? ErrorMessages.ReadString(1078, 33833, 67);
		}

		public static string GetString1079()
		{
			// 33900 + 49 = 33949, where GetString1080 begins.
			return ErrorMessages.Strings[1079] ?? ErrorMessages.ReadString(1079, 33900, 49);
		}

		public static string GetString1080()
		{
			// 33949 + 72 = 34021, where GetString1081 starts.
			return ErrorMessages.Strings[1080] ?? ErrorMessages.ReadString(1080, 33949, 72);
		}

		public static string GetString1081()
		{
			// 34021 + 56 = 34077, the start of GetString1082.
			return ErrorMessages.Strings[1081] ?? ErrorMessages.ReadString(1081, 34021, 56);
		}

		public static string GetString1082()
		{
			// 34077 + 24 = 34101. A length of 24 recurs here, at 1082, 1087, 1089 and 1091, and
			// each of those entries has its own start.
			return ErrorMessages.Strings[1082] ?? ErrorMessages.ReadString(1082, 34077, 24);
		}

		public static string GetString1083()
		{
			return ErrorMessages.Strings[1083] ?? ErrorMessages.ReadString(1083, 34101, 53);
		}

		public static string GetString1084()
		{
			// 34154 + 51 = 34205, the start of GetString1085.
			return ErrorMessages.Strings[1084] ?? ErrorMessages.ReadString(1084, 34154, 51);
		}

		public static string GetString1085()
		{
			return ErrorMessages.Strings[1085] ?? ErrorMessages.ReadString(1085, 34205, 75);
		}

		public static string GetString1086()
		{
			// 34280 + 76 = 34356, so the 26 entries from 1061 through this one cover 34356 - 33127
			// = 1229 units.
			return ErrorMessages.Strings[1086] ?? ErrorMessages.ReadString(1086, 34280, 76);
		}

		public static string GetString1087()
		{
			return ErrorMessages.Strings[1087] ?? ErrorMessages.ReadString(1087, 34356, 24);
		}

		public static string GetString1088()
		{
			// 34380 + 62 = 34442, the start of GetString1089.
			return ErrorMessages.Strings[1088] ?? ErrorMessages.ReadString(1088, 34380, 62);
		}

		public static string GetString1089()
		{
			return ErrorMessages.Strings[1089] ?? ErrorMessages.ReadString(1089, 34442, 24);
		}

		public static string GetString1090()
		{
			// 34466 + 75 = 34541, where GetString1091 picks up.
			return ErrorMessages.Strings[1090] ?? ErrorMessages.ReadString(1090, 34466, 75);
		}

		public static string GetString1091()
		{
			return ErrorMessages.Strings[1091] ?? ErrorMessages.ReadString(1091, 34541, 24);
		}

		public static string GetString1092()
		{
			// 34565 + 46 = 34611, and GetString1093 then adds 29 to reach 34640.
			return ErrorMessages.Strings[1092] ?? ErrorMessages.ReadString(1092, 34565, 46);
		}

		public static string GetString1093()
		{
			return ErrorMessages.Strings[1093] ?? ErrorMessages.ReadString(1093, 34611, 29);
		}

		public static string GetString1094()
		{
			// 34640 + 18 = 34658, the start of GetString1095.
			return ErrorMessages.Strings[1094] ?? ErrorMessages.ReadString(1094, 34640, 18);
		}

		public static string GetString1095()
		{
			return ErrorMessages.Strings[1095] ?? ErrorMessages.ReadString(1095, 34658, 54);
		}

		public static string GetString1096()
		{
			// 34712 + 50 = 34762, where the 289-unit span of GetString1097 begins.
			return ErrorMessages.Strings[1096] ?? ErrorMessages.ReadString(1096, 34712, 50);
		}

		/// <summary>
		/// Counting this span, the 37 entries 1061 to 1097 end at 35051, which is 1924 units after
		/// 33127.
		/// </summary>
		public static string GetString1097()
		{
			// Lengths vary widely in this range, from 1 up to 1439. This span is 289 long,
			// covering 34762 up to 35051.
			return ErrorMessages.Strings[1097] ?? ErrorMessages.ReadString(1097, 34762, 289);
		}

		public static string GetString1098()
		{
			// Here 35051 + 110 = 35161, the start of GetString1099.
			return ErrorMessages.Strings[1098] ?? ErrorMessages.ReadString(1098, 35051, 110);
		}

		public static string GetString1099()
		{
			// 35161 + 22 = 35183, the start of GetString1100.
			return ErrorMessages.Strings[1099] ?? ErrorMessages.ReadString(1099, 35161, 22);
		}

		public static string GetString1100()
		{
			// The forty entries from 1061 through this one end at 35183 + 26 = 35209, which is
			// 2082 units past 33127.
			return ErrorMessages.Strings[1100] ?? ErrorMessages.ReadString(1100, 35183, 26);
		}

		public static string GetString1101()
		{
			// 35209 + 58 = 35267, the start of GetString1102.
			return ErrorMessages.Strings[1101] ?? ErrorMessages.ReadString(1101, 35209, 58);
		}

		public static string GetString1102()
		{
			return ErrorMessages.Strings[1102] ?? ErrorMessages.ReadString(1102, 35267, 26);
		}

		public static string GetString1103()
		{
			// 35293 + 50 = 35343, and GetString1104 then runs 53 to 35396.
			return ErrorMessages.Strings[1103] ?? ErrorMessages.ReadString(1103, 35293, 50);
		}

		public static string GetString1104()
		{
			return ErrorMessages.Strings[1104] ?? ErrorMessages.ReadString(1104, 35343, 53);
		}

		public static string GetString1105()
		{
			// 35396 + 35 = 35431, where the 365-unit span of GetString1106 starts.
			return ErrorMessages.Strings[1105] ?? ErrorMessages.ReadString(1105, 35396, 35);
		}

		public static string GetString1106()
		{
			// This long span runs 35431 + 365 = 35796. The short entry after it starts right
			// there, with only 5.
			return ErrorMessages.Strings[1106] ?? ErrorMessages.ReadString(1106, 35431, 365);
		}

		public static string GetString1107()
		{
			// 35796 + 5 = 35801, the start of GetString1108.
			return ErrorMessages.Strings[1107] ?? ErrorMessages.ReadString(1107, 35796, 5);
		}

		public static string GetString1108()
		{
			// 35801 + 30 = 35831, where the 1200-unit span of GetString1109 begins.
			return ErrorMessages.Strings[1108] ?? ErrorMessages.ReadString(1108, 35801, 30);
		}

		public static string GetString1109()
		{
			// Here 35831 + 1200 = 37031, and GetString1110 starts at that offset. One of the
			// largest reads in this file.
			return ErrorMessages.Strings[1109] ?? ErrorMessages.ReadString(1109, 35831, 1200);
		}

		public static string GetString1110()
		{
			// Here 37031 + 782 = 37813.
			return ErrorMessages.Strings[1110] ?? ErrorMessages.ReadString(1110, 37031, 782);
		}

		public static string GetString1111()
		{
			// 37813 + 10 = 37823, the start of GetString1112.
			return ErrorMessages.Strings[1111] ?? ErrorMessages.ReadString(1111, 37813, 10);
		}

		public static string GetString1112()
		{
			// 37823 + 79 = 37902, and GetString1113 then adds 83 to reach 37985.
			return ErrorMessages.Strings[1112] ?? ErrorMessages.ReadString(1112, 37823, 79);
		}

		public static string GetString1113()
		{
			return ErrorMessages.Strings[1113] ?? ErrorMessages.ReadString(1113, 37902, 83);
		}

		public static string GetString1114()
		{
			// This entry and GetString1111 both read 10 units, at 37985 and 37813, so they share a
			// length but not a span.
			return ErrorMessages.Strings[1114] ?? ErrorMessages.ReadString(1114, 37985, 10);
		}

		public static string GetString1115()
		{
			// 37995 + 59 = 38054, where the 644-unit span of GetString1116 starts.
			return ErrorMessages.Strings[1115] ?? ErrorMessages.ReadString(1115, 37995, 59);
		}

		public static string GetString1116()
		{
			// Here 38054 + 644 = 38698, the start of GetString1117.
			return ErrorMessages.Strings[1116] ?? ErrorMessages.ReadString(1116, 38054, 644);
		}

		public static string GetString1117()
		{
			// 38698 + 20 = 38718, the start of GetString1118.
			return ErrorMessages.Strings[1117] ?? ErrorMessages.ReadString(1117, 38698, 20);
		}

		public static string GetString1118()
		{
			return ErrorMessages.Strings[1118] ?? ErrorMessages.ReadString(1118, 38718, 23);
		}

		public static string GetString1119()
		{
			// 38741 + 11 = 38752, the start of GetString1120.
			return ErrorMessages.Strings[1119] ?? ErrorMessages.ReadString(1119, 38741, 11);
		}

		public static string GetString1120()
		{
			// This entry and GetString1121 both read 85: 38752 + 85 = 38837 and 38837 + 85 =
			// 38922, where GetString1122 starts.
			return ErrorMessages.Strings[1120] ?? ErrorMessages.ReadString(1120, 38752, 85);
		}

		public static string GetString1121()
		{
			return ErrorMessages.Strings[1121] ?? ErrorMessages.ReadString(1121, 38837, 85);
		}

		public static string GetString1122()
		{
			// 38922 + 105 = 39027, the start of GetString1123.
			return ErrorMessages.Strings[1122] ?? ErrorMessages.ReadString(1122, 38922, 105);
		}

		public static string GetString1123()
		{
			// 39027 + 10 = 39037, and GetString1124 then takes 8 up to 39045.
			return ErrorMessages.Strings[1123] ?? ErrorMessages.ReadString(1123, 39027, 10);
		}

		public static string GetString1124()
		{
			return ErrorMessages.Strings[1124] ?? ErrorMessages.ReadString(1124, 39037, 8);
		}

		public static string GetString1125()
		{
			// Here 39045 + 203 = 39248.
			return ErrorMessages.Strings[1125] ?? ErrorMessages.ReadString(1125, 39045, 203);
		}

		public static string GetString1126()
		{
			// 39248 + 86 = 39334, the start of GetString1127.
			return ErrorMessages.Strings[1126] ?? ErrorMessages.ReadString(1126, 39248, 86);
		}

		public static string GetString1127()
		{
			return ErrorMessages.Strings[1127] ?? ErrorMessages.ReadString(1127, 39334, 85);
		}

		public static string GetString1128()
		{
			// 39419 + 48 = 39467, where GetString1129 begins.
			return ErrorMessages.Strings[1128] ?? ErrorMessages.ReadString(1128, 39419, 48);
		}

		public static string GetString1129()
		{
			return ErrorMessages.Strings[1129] ?? ErrorMessages.ReadString(1129, 39467, 81);
		}

		public static string GetString1130()
		{
			// 39548 + 77 = 39625, and GetString1131 then adds 84 to reach 39709.
			return ErrorMessages.Strings[1130] ?? ErrorMessages.ReadString(1130, 39548, 77);
		}

		public static string GetString1131()
		{
			return ErrorMessages.Strings[1131] ?? ErrorMessages.ReadString(1131, 39625, 84);
		}

		public static string GetString1132()
		{
			// 39709 + 38 = 39747, the start of the 206-unit span of GetString1133.
			return ErrorMessages.Strings[1132] ?? ErrorMessages.ReadString(1132, 39709, 38);
		}

		public static string GetString1133()
		{
			// 39747 + 206 = 39953, where GetString1134 starts.
			return ErrorMessages.Strings[1133] ?? ErrorMessages.ReadString(1133, 39747, 206);
		}

		public static string GetString1134()
		{
			return ErrorMessages.Strings[1134] ?? ErrorMessages.ReadString(1134, 39953, 103);
		}

		public static string GetString1135()
		{
			// 40056 + 79 = 40135, and GetString1136 then adds 14 to reach 40149.
			return ErrorMessages.Strings[1135] ?? ErrorMessages.ReadString(1135, 40056, 79);
		}

		public static string GetString1136()
		{
			return ErrorMessages.Strings[1136] ?? ErrorMessages.ReadString(1136, 40135, 14);
		}

		public static string GetString1137()
		{
			// 40149 + 41 = 40190, the start of GetString1138.
			return ErrorMessages.Strings[1137] ?? ErrorMessages.ReadString(1137, 40149, 41);
		}

		public static string GetString1138()
		{
			// 40190 + 126 = 40316, where GetString1139 begins.
			return ErrorMessages.Strings[1138] ?? ErrorMessages.ReadString(1138, 40190, 126);
		}

		public static string GetString1139()
		{
			return ErrorMessages.Strings[1139] ?? ErrorMessages.ReadString(1139, 40316, 93);
		}

		public static string GetString1140()
		{
			// 40409 + 8 = 40417. GetString1141 then takes 10 to 40427, where the long span of
			// GetString1142 starts.
			return ErrorMessages.Strings[1140] ?? ErrorMessages.ReadString(1140, 40409, 8);
		}

		public static string GetString1141()
		{
			return ErrorMessages.Strings[1141] ?? ErrorMessages.ReadString(1141, 40417, 10);
		}

		public static string GetString1142()
		{
			// Two long spans follow each other. First 40427 + 587 = 41014, then GetString1143 runs
			// 41014 + 633 = 41647.
			return ErrorMessages.Strings[1142] ?? ErrorMessages.ReadString(1142, 40427, 587);
		}

		public static string GetString1143()
		{
			return ErrorMessages.Strings[1143] ?? ErrorMessages.ReadString(1143, 41014, 633);
		}

		public static string GetString1144()
		{
			// 41647 + 7 = 41654, the start of GetString1145.
			return ErrorMessages.Strings[1144] ?? ErrorMessages.ReadString(1144, 41647, 7);
		}

		public static string GetString1145()
		{
			// This entry and GetString1146 both have length 6, at 41654 and 41660. 41654 + 6 =
			// 41660, so they are neighbours, not copies.
			return ErrorMessages.Strings[1145] ?? ErrorMessages.ReadString(1145, 41654, 6);
		}

		public static string GetString1146()
		{
			return ErrorMessages.Strings[1146] ?? ErrorMessages.ReadString(1146, 41660, 6);
		}

		public static string GetString1147()
		{
			// 41666 + 72 = 41738, the start of GetString1148.
			return ErrorMessages.Strings[1147] ?? ErrorMessages.ReadString(1147, 41666, 72);
		}

		public static string GetString1148()
		{
			// Lengths 80 and 55 each appear twice in a row here: 80 at 41738 and 41873, and 55 at
			// 41818 and 41953. These are four separate spans.
			return ErrorMessages.Strings[1148] ?? ErrorMessages.ReadString(1148, 41738, 80);
		}

		public static string GetString1149()
		{
			return ErrorMessages.Strings[1149] ?? ErrorMessages.ReadString(1149, 41818, 55);
		}

		public static string GetString1150()
		{
			return ErrorMessages.Strings[1150] ?? ErrorMessages.ReadString(1150, 41873, 80);
		}

		public static string GetString1151()
		{
			// 41953 + 55 = 42008, the start of the 779-unit span of GetString1152.
			return ErrorMessages.Strings[1151] ?? ErrorMessages.ReadString(1151, 41953, 55);
		}

		public static string GetString1152()
		{
			// Here 42008 + 779 = 42787, and GetString1153 continues with 42787 + 733 = 43520.
			return ErrorMessages.Strings[1152] ?? ErrorMessages.ReadString(1152, 42008, 779);
		}

		public static string GetString1153()
		{
			return ErrorMessages.Strings[1153] ?? ErrorMessages.ReadString(1153, 42787, 733);
		}

		public static string GetString1154()
		{
			// 43520 + 10 = 43530, the start of GetString1155.
			return ErrorMessages.Strings[1154] ?? ErrorMessages.ReadString(1154, 43520, 10);
		}

		public static string GetString1155()
		{
			return ErrorMessages.Strings[1155] ?? ErrorMessages.ReadString(1155, 43530, 8);
		}

		public static string GetString1156()
		{
			// 43538 + 18 = 43556, and GetString1157 then adds 17 to reach 43573.
			return ErrorMessages.Strings[1156] ?? ErrorMessages.ReadString(1156, 43538, 18);
		}

		public static string GetString1157()
		{
			return ErrorMessages.Strings[1157] ?? ErrorMessages.ReadString(1157, 43556, 17);
		}

		public static string GetString1158()
		{
			// 43573 + 143 = 43716, where GetString1159 starts.
			return ErrorMessages.Strings[1158] ?? ErrorMessages.ReadString(1158, 43573, 143);
		}

		public static string GetString1159()
		{
			return ErrorMessages.Strings[1159] ?? ErrorMessages.ReadString(1159, 43716, 10);
		}

		public static string GetString1160()
		{
			// 43726 + 9 = 43735, the start of GetString1161.
			return ErrorMessages.Strings[1160] ?? ErrorMessages.ReadString(1160, 43726, 9);
		}

		public static string GetString1161()
		{
			return ErrorMessages.Strings[1161] ?? ErrorMessages.ReadString(1161, 43735, 13);
		}

		public static string GetString1162()
		{
			// 43748 + 8 = 43756, and GetString1163 then takes 5 to 43761.
			return ErrorMessages.Strings[1162] ?? ErrorMessages.ReadString(1162, 43748, 8);
		}

		public static string GetString1163()
		{
			return ErrorMessages.Strings[1163] ?? ErrorMessages.ReadString(1163, 43756, 5);
		}

		public static string GetString1164()
		{
			return ErrorMessages.Strings[1164] ?? ErrorMessages.ReadString(1164, 43761, 87);
		}

		public static string GetString1165()
		{
			// 43848 + 137 = 43985, the start of GetString1166, which takes 171 to reach 44156.
			return ErrorMessages.Strings[1165] ?? ErrorMessages.ReadString(1165, 43848, 137);
		}

		public static string GetString1166()
		{
			return ErrorMessages.Strings[1166] ?? ErrorMessages.ReadString(1166, 43985, 171);
		}

		public static string GetString1167()
		{
			// A 3-long span: 44156 + 3 = 44159, where GetString1168 picks up with 4.
			return ErrorMessages.Strings[1167] ?? ErrorMessages.ReadString(1167, 44156, 3);
		}

		public static string GetString1168()
		{
			// 44159 + 4 = 44163, the start of GetString1169.
			return ErrorMessages.Strings[1168] ?? ErrorMessages.ReadString(1168, 44159, 4);
		}

		public static string GetString1169()
		{
			return ErrorMessages.Strings[1169] ?? ErrorMessages.ReadString(1169, 44163, 12);
		}

		public static string GetString1170()
		{
			// 44175 + 151 = 44326, the start of GetString1171.
			return ErrorMessages.Strings[1170] ?? ErrorMessages.ReadString(1170, 44175, 151);
		}

		public static string GetString1171()
		{
			return ErrorMessages.Strings[1171] ?? ErrorMessages.ReadString(1171, 44326, 45);
		}

		public static string GetString1172()
		{
			// 44371 + 94 = 44465, and GetString1173 then runs exactly 100 to 44565.
			return ErrorMessages.Strings[1172] ?? ErrorMessages.ReadString(1172, 44371, 94);
		}

		public static string GetString1173()
		{
			return ErrorMessages.Strings[1173] ?? ErrorMessages.ReadString(1173, 44465, 100);
		}

		public static string GetString1174()
		{
			return ErrorMessages.Strings[1174] ?? ErrorMessages.ReadString(1174, 44565, 11);
		}

		public static string GetString1175()
		{
			// 44576 + 70 = 44646, where a run of three short spans of 6, 5 and 4 begins.
			return ErrorMessages.Strings[1175] ?? ErrorMessages.ReadString(1175, 44576, 70);
		}

		public static string GetString1176()
		{
			// Those short spans sit at 44646, 44652 and 44657. They end at 44661, the start of the
			// 1439-unit span in GetString1179.
			return ErrorMessages.Strings[1176] ?? ErrorMessages.ReadString(1176, 44646, 6);
		}

		public static string GetString1177()
		{
			return ErrorMessages.Strings[1177] ?? ErrorMessages.ReadString(1177, 44652, 5);
		}

		public static string GetString1178()
		{
			return ErrorMessages.Strings[1178] ?? ErrorMessages.ReadString(1178, 44657, 4);
		}

		public static string GetString1179()
		{
			// The longest span in this file: 44661 + 1439 = 46100, which is where GetString1180
			// begins.
			return ErrorMessages.Strings[1179] ?? ErrorMessages.ReadString(1179, 44661, 1439);
		}

		public static string GetString1180()
		{
			// 46100 + 9 = 46109, the start of GetString1181.
			return ErrorMessages.Strings[1180] ?? ErrorMessages.ReadString(1180, 46100, 9);
		}

		public static string GetString1181()
		{
			// 46109 + 232 = 46341, and GetString1182 then takes 199 to 46540.
			return ErrorMessages.Strings[1181] ?? ErrorMessages.ReadString(1181, 46109, 232);
		}

		public static string GetString1182()
		{
			return ErrorMessages.Strings[1182] ?? ErrorMessages.ReadString(1182, 46341, 199);
		}

		public static string GetString1183()
		{
			// 46540 + 306 = 46846, the start of GetString1184.
			return ErrorMessages.Strings[1183] ?? ErrorMessages.ReadString(1183, 46540, 306);
		}

		/// <summary>
		/// Here 46846 + 388 = 47234.
		/// </summary>
		public static string GetString1184()
		{
			return ErrorMessages.Strings[1184] ?? ErrorMessages.ReadString(1184, 46846, 388);
		}

		public static string GetString1185()
		{
			// 47234 + 153 = 47387, and GetString1186 then adds 321 to reach 47708.
			return ErrorMessages.Strings[1185] ?? ErrorMessages.ReadString(1185, 47234, 153);
		}

		public static string GetString1186()
		{
			return ErrorMessages.Strings[1186] ?? ErrorMessages.ReadString(1186, 47387, 321);
		}

		public static string GetString1187()
		{
			// Here 47708 + 609 = 48317, the start of GetString1188.
			return ErrorMessages.Strings[1187] ?? ErrorMessages.ReadString(1187, 47708, 609);
		}

		public static string GetString1188()
		{
			// 48317 + 72 = 48389, the start of GetString1189.
			return ErrorMessages.Strings[1188] ?? ErrorMessages.ReadString(1188, 48317, 72);
		}

		public static string GetString1189()
		{
			return ErrorMessages.Strings[1189] ?? ErrorMessages.ReadString(1189, 48389, 83);
		}

		public static string GetString1190()
		{
			// This entry and GetString1193 both read 106, at 48472 and 48783, which lie apart in
			// the chain.
			return ErrorMessages.Strings[1190] ?? ErrorMessages.ReadString(1190, 48472, 106);
		}

		public static string GetString1191()
		{
			return ErrorMessages.Strings[1191] ?? ErrorMessages.ReadString(1191, 48578, 61);
		}

		public static string GetString1192()
		{
			// 48639 + 144 = 48783, the start of GetString1193.
			return ErrorMessages.Strings[1192] ?? ErrorMessages.ReadString(1192, 48639, 144);
		}

		public static string GetString1193()
		{
			return ErrorMessages.Strings[1193] ?? ErrorMessages.ReadString(1193, 48783, 106);
		}

		public static string GetString1194()
		{
			return ErrorMessages.Strings[1194] ?? ErrorMessages.ReadString(1194, 48889, 109);
		}

		public static string GetString1195()
		{
			// 48998 + 195 = 49193, the start of GetString1196.
			return ErrorMessages.Strings[1195] ?? ErrorMessages.ReadString(1195, 48998, 195);
		}

		public static string GetString1196()
		{
			return ErrorMessages.Strings[1196] ?? ErrorMessages.ReadString(1196, 49193, 10);
		}

		public static string GetString1197()
		{
			return ErrorMessages.Strings[1197] ?? ErrorMessages.ReadString(1197, 49203, 63);
		}

		public static string GetString1198()
		{
			// 49266 + 141 = 49407, and GetString1199 then takes 127 to 49534.
			return ErrorMessages.Strings[1198] ?? ErrorMessages.ReadString(1198, 49266, 141);
		}

		public static string GetString1199()
		{
			return ErrorMessages.Strings[1199] ?? ErrorMessages.ReadString(1199, 49407, 127);
		}

		/// <summary>
		/// By the end of this span at 49762, the 140 entries 1061 through 1200 have covered 49762 -
		/// 33127 = 16635 units.
		/// </summary>
		public static string GetString1200()
		{
			// Here 49534 + 228 = 49762.
			return ErrorMessages.Strings[1200] ?? ErrorMessages.ReadString(1200, 49534, 228);
		}

		public static string GetString1201()
		{
			// 49762 + 103 = 49865, the start of GetString1202.
			return ErrorMessages.Strings[1201] ?? ErrorMessages.ReadString(1201, 49762, 103);
		}

		public static string GetString1202()
		{
			// This entry and GetString1203 both read 43: 49865 + 43 = 49908 and 49908 + 43 =
			// 49951.
			return ErrorMessages.Strings[1202] ?? ErrorMessages.ReadString(1202, 49865, 43);
		}

		public static string GetString1203()
		{
			return ErrorMessages.Strings[1203] ?? ErrorMessages.ReadString(1203, 49908, 43);
		}

		public static string GetString1204()
		{
			// 49951 + 34 = 49985, the start of GetString1205.
			return ErrorMessages.Strings[1204] ?? ErrorMessages.ReadString(1204, 49951, 34);
		}

		public static string GetString1205()
		{
			return ErrorMessages.Strings[1205] ?? ErrorMessages.ReadString(1205, 49985, 8);
		}

		public static string GetString1206()
		{
			return ErrorMessages.Strings[1206] ?? ErrorMessages.ReadString(1206, 49993, 44);
		}

		public static string GetString1207()
		{
			// 50037 + 94 = 50131, where GetString1208 begins.
			return ErrorMessages.Strings[1207] ?? ErrorMessages.ReadString(1207, 50037, 94);
		}

		public static string GetString1208()
		{
			return ErrorMessages.Strings[1208] ?? ErrorMessages.ReadString(1208, 50131, 8);
		}

		public static string GetString1209()
		{
			return ErrorMessages.Strings[1209] ?? ErrorMessages.ReadString(1209, 50139, 16);
		}

		public static string GetString1210()
		{
			// 50155 + 58 = 50213, and GetString1211 then adds 31 to reach 50244.
			return ErrorMessages.Strings[1210] ?? ErrorMessages.ReadString(1210, 50155, 58);
		}

		public static string GetString1211()
		{
			return ErrorMessages.Strings[1211] ?? ErrorMessages.ReadString(1211, 50213, 31);
		}

		public static string GetString1212()
		{
			return ErrorMessages.Strings[1212] ?? ErrorMessages.ReadString(1212, 50244, 44);
		}

		public static string GetString1213()
		{
			// 50288 + 6 = 50294, the start of GetString1214.
			return ErrorMessages.Strings[1213] ?? ErrorMessages.ReadString(1213, 50288, 6);
		}

		public static string GetString1214()
		{
			return ErrorMessages.Strings[1214] ?? ErrorMessages.ReadString(1214, 50294, 11);
		}

		public static string GetString1215()
		{
			return ErrorMessages.Strings[1215] ?? ErrorMessages.ReadString(1215, 50305, 16);
		}

		public static string GetString1216()
		{
			// 50321 + 52 = 50373, the start of GetString1217, which takes 171 to reach 50544.
			return ErrorMessages.Strings[1216] ?? ErrorMessages.ReadString(1216, 50321, 52);
		}

		public static string GetString1217()
		{
			return ErrorMessages.Strings[1217] ?? ErrorMessages.ReadString(1217, 50373, 171);
		}

		public static string GetString1218()
		{
			// 50544 + 156 = 50700, the start of GetString1219.
			return ErrorMessages.Strings[1218] ?? ErrorMessages.ReadString(1218, 50544, 156);
		}

		public static string GetString1219()
		{
			return ErrorMessages.Strings[1219] ?? ErrorMessages.ReadString(1219, 50700, 39);
		}

		public static string GetString1220()
		{
			// 50739 + 64 = 50803. The two 55-unit spans of GetString1221 and GetString1222 follow
			// at 50803 and 50858.
			return ErrorMessages.Strings[1220] ?? ErrorMessages.ReadString(1220, 50739, 64);
		}

		public static string GetString1221()
		{
			return ErrorMessages.Strings[1221] ?? ErrorMessages.ReadString(1221, 50803, 55);
		}

		public static string GetString1222()
		{
			return ErrorMessages.Strings[1222] ?? ErrorMessages.ReadString(1222, 50858, 55);
		}

		public static string GetString1223()
		{
			// 50913 + 10 = 50923, the start of GetString1224.
			return ErrorMessages.Strings[1223] ?? ErrorMessages.ReadString(1223, 50913, 10);
		}

		public static string GetString1224()
		{
			return ErrorMessages.Strings[1224] ?? ErrorMessages.ReadString(1224, 50923, 33);
		}

		public static string GetString1225()
		{
			return ErrorMessages.Strings[1225] ?? ErrorMessages.ReadString(1225, 50956, 65);
		}

		public static string GetString1226()
		{
			// 51021 + 7 = 51028, the start of GetString1227.
			return ErrorMessages.Strings[1226] ?? ErrorMessages.ReadString(1226, 51021, 7);
		}

		public static string GetString1227()
		{
			return ErrorMessages.Strings[1227] ?? ErrorMessages.ReadString(1227, 51028, 64);
		}

		public static string GetString1228()
		{
			return ErrorMessages.Strings[1228] ?? ErrorMessages.ReadString(1228, 51092, 84);
		}

		public static string GetString1229()
		{
			// 51176 + 49 = 51225, and GetString1230 then takes 108 to 51333.
			return ErrorMessages.Strings[1229] ?? ErrorMessages.ReadString(1229, 51176, 49);
		}

		public static string GetString1230()
		{
			return ErrorMessages.Strings[1230] ?? ErrorMessages.ReadString(1230, 51225, 108);
		}

		public static string GetString1231()
		{
			return ErrorMessages.Strings[1231] ?? ErrorMessages.ReadString(1231, 51333, 32);
		}

		public static string GetString1232()
		{
			// 51365 + 80 = 51445, the start of GetString1233.
			return ErrorMessages.Strings[1232] ?? ErrorMessages.ReadString(1232, 51365, 80);
		}

		public static string GetString1233()
		{
			// A length of 42 occurs at 51445 here and at 51538 in GetString1235, with the 51-unit
			// span of GetString1234 between them.
			return ErrorMessages.Strings[1233] ?? ErrorMessages.ReadString(1233, 51445, 42);
		}

		public static string GetString1234()
		{
			return ErrorMessages.Strings[1234] ?? ErrorMessages.ReadString(1234, 51487, 51);
		}

		public static string GetString1235()
		{
			return ErrorMessages.Strings[1235] ?? ErrorMessages.ReadString(1235, 51538, 42);
		}

		public static string GetString1236()
		{
			// 51580 + 62 = 51642, and GetString1237 then adds 23 to reach 51665.
			return ErrorMessages.Strings[1236] ?? ErrorMessages.ReadString(1236, 51580, 62);
		}

		public static string GetString1237()
		{
			return ErrorMessages.Strings[1237] ?? ErrorMessages.ReadString(1237, 51642, 23);
		}

		public static string GetString1238()
		{
			// 51665 + 50 = 51715, where the one-unit span of GetString1239 starts.
			return ErrorMessages.Strings[1238] ?? ErrorMessages.ReadString(1238, 51665, 50);
		}

		public static string GetString1239()
		{
			// A span of length 1: 51715 + 1 = 51716, where GetString1240 starts. Even a one-unit
			// entry takes its own place in the sequence.
			return ErrorMessages.Strings[1239] ?? ErrorMessages.ReadString(1239, 51715, 1);
		}

		public static string GetString1240()
		{
			return ErrorMessages.Strings[1240] ?? ErrorMessages.ReadString(1240, 51716, 20);
		}

		public static string GetString1241()
		{
			// 51736 + 83 = 51819, the start of GetString1242.
			return ErrorMessages.Strings[1241] ?? ErrorMessages.ReadString(1241, 51736, 83);
		}

		public static string GetString1242()
		{
			return ErrorMessages.Strings[1242] ?? ErrorMessages.ReadString(1242, 51819, 13);
		}

		public static string GetString1243()
		{
			// 51832 + 17 = 51849, and GetString1244 then takes 10 to 51859.
			return ErrorMessages.Strings[1243] ?? ErrorMessages.ReadString(1243, 51832, 17);
		}

		public static string GetString1244()
		{
			return ErrorMessages.Strings[1244] ?? ErrorMessages.ReadString(1244, 51849, 10);
		}

		public static string GetString1245()
		{
			return ErrorMessages.Strings[1245] ?? ErrorMessages.ReadString(1245, 51859, 21);
		}

		public static string GetString1246()
		{
			// The next two entries both have length 5, at 51880 and 51885. 51880 + 5 = 51885.
			return ErrorMessages.Strings[1246] ?? ErrorMessages.ReadString(1246, 51880, 5);
		}

		public static string GetString1247()
		{
			return ErrorMessages.Strings[1247] ?? ErrorMessages.ReadString(1247, 51885, 5);
		}

		public static string GetString1248()
		{
			// From here through GetString1280 the spans stay short, between 5 and 39 units, and
			// the last of them ends at 52376.
			return ErrorMessages.Strings[1248] ?? ErrorMessages.ReadString(1248, 51890, 6);
		}

		public static string GetString1249()
		{
			return ErrorMessages.Strings[1249] ?? ErrorMessages.ReadString(1249, 51896, 10);
		}

		public static string GetString1250()
		{
			// 51906 + 5 = 51911, the start of GetString1251.
			return ErrorMessages.Strings[1250] ?? ErrorMessages.ReadString(1250, 51906, 5);
		}

		public static string GetString1251()
		{
			return ErrorMessages.Strings[1251] ?? ErrorMessages.ReadString(1251, 51911, 8);
		}

		public static string GetString1252()
		{
			return ErrorMessages.Strings[1252] ?? ErrorMessages.ReadString(1252, 51919, 6);
		}

		public static string GetString1253()
		{
			return ErrorMessages.Strings[1253] ?? ErrorMessages.ReadString(1253, 51925, 10);
		}

		public static string GetString1254()
		{
			// 51935 + 12 = 51947, and GetString1255 then adds 23 to reach 51970.
			return ErrorMessages.Strings[1254] ?? ErrorMessages.ReadString(1254, 51935, 12);
		}

		public static string GetString1255()
		{
			return ErrorMessages.Strings[1255] ?? ErrorMessages.ReadString(1255, 51947, 23);
		}

		public static string GetString1256()
		{
			return ErrorMessages.Strings[1256] ?? ErrorMessages.ReadString(1256, 51970, 9);
		}

		public static string GetString1257()
		{
			// 51979 + 20 = 51999, the start of GetString1258.
			return ErrorMessages.Strings[1257] ?? ErrorMessages.ReadString(1257, 51979, 20);
		}

		public static string GetString1258()
		{
			return ErrorMessages.Strings[1258] ?? ErrorMessages.ReadString(1258, 51999, 8);
		}

		public static string GetString1259()
		{
			return ErrorMessages.Strings[1259] ?? ErrorMessages.ReadString(1259, 52007, 21);
		}

		public static string GetString1260()
		{
			// 52028 + 18 = 52046, and GetString1261 then takes 15 to 52061.
			return ErrorMessages.Strings[1260] ?? ErrorMessages.ReadString(1260, 52028, 18);
		}

		public static string GetString1261()
		{
			return ErrorMessages.Strings[1261] ?? ErrorMessages.ReadString(1261, 52046, 15);
		}

		public static string GetString1262()
		{
			return ErrorMessages.Strings[1262] ?? ErrorMessages.ReadString(1262, 52061, 13);
		}

		public static string GetString1263()
		{
			// 52074 + 17 = 52091, the start of GetString1264.
			return ErrorMessages.Strings[1263] ?? ErrorMessages.ReadString(1263, 52074, 17);
		}

		public static string GetString1264()
		{
			return ErrorMessages.Strings[1264] ?? ErrorMessages.ReadString(1264, 52091, 14);
		}

		public static string GetString1265()
		{
			return ErrorMessages.Strings[1265] ?? ErrorMessages.ReadString(1265, 52105, 12);
		}

		public static string GetString1266()
		{
			// 52117 + 11 = 52128, and GetString1267 then adds 7 to reach 52135.
			return ErrorMessages.Strings[1266] ?? ErrorMessages.ReadString(1266, 52117, 11);
		}

		public static string GetString1267()
		{
			return ErrorMessages.Strings[1267] ?? ErrorMessages.ReadString(1267, 52128, 7);
		}

		public static string GetString1268()
		{
			return ErrorMessages.Strings[1268] ?? ErrorMessages.ReadString(1268, 52135, 8);
		}

		public static string GetString1269()
		{
			return ErrorMessages.Strings[1269] ?? ErrorMessages.ReadString(1269, 52143, 16);
		}

		public static string GetString1270()
		{
			// 52159 + 30 = 52189, and GetString1271 then takes 39 to 52228.
			return ErrorMessages.Strings[1270] ?? ErrorMessages.ReadString(1270, 52159, 30);
		}

		public static string GetString1271()
		{
			return ErrorMessages.Strings[1271] ?? ErrorMessages.ReadString(1271, 52189, 39);
		}

		public static string GetString1272()
		{
			return ErrorMessages.Strings[1272] ?? ErrorMessages.ReadString(1272, 52228, 8);
		}

		public static string GetString1273()
		{
			// 52236 + 22 = 52258, the start of GetString1274.
			return ErrorMessages.Strings[1273] ?? ErrorMessages.ReadString(1273, 52236, 22);
		}

		public static string GetString1274()
		{
			return ErrorMessages.Strings[1274] ?? ErrorMessages.ReadString(1274, 52258, 13);
		}

		public static string GetString1275()
		{
			return ErrorMessages.Strings[1275] ?? ErrorMessages.ReadString(1275, 52271, 20);
		}

		public static string GetString1276()
		{
			// 52291 + 17 = 52308, and GetString1277 then adds 15 to reach 52323.
			return ErrorMessages.Strings[1276] ?? ErrorMessages.ReadString(1276, 52291, 17);
		}

		public static string GetString1277()
		{
			return ErrorMessages.Strings[1277] ?? ErrorMessages.ReadString(1277, 52308, 15);
		}

		public static string GetString1278()
		{
			return ErrorMessages.Strings[1278] ?? ErrorMessages.ReadString(1278, 52323, 18);
		}

		public static string GetString1279()
		{
			// 52341 + 15 = 52356, the start of GetString1280.
			return ErrorMessages.Strings[1279] ?? ErrorMessages.ReadString(1279, 52341, 15);
		}

		public static string GetString1280()
		{
			return ErrorMessages.Strings[1280] ?? ErrorMessages.ReadString(1280, 52356, 20);
		}

		public static string GetString1281()
		{
			// Here 52376 + 233 = 52609.
			return ErrorMessages.Strings[1281] ?? ErrorMessages.ReadString(1281, 52376, 233);
		}

		public static string GetString1282()
		{
			// 52609 + 69 = 52678, and GetString1283 then takes 65 to 52743.
			return ErrorMessages.Strings[1282] ?? ErrorMessages.ReadString(1282, 52609, 69);
		}

		public static string GetString1283()
		{
			return ErrorMessages.Strings[1283] ?? ErrorMessages.ReadString(1283, 52678, 65);
		}

		public static string GetString1284()
		{
			// 52743 + 72 = 52815, where the first of two 93-unit spans starts.
			return ErrorMessages.Strings[1284] ?? ErrorMessages.ReadString(1284, 52743, 72);
		}

		public static string GetString1285()
		{
			// This entry and GetString1286 both have length 93: 52815 + 93 = 52908, then 52908 +
			// 93 = 53001.
			return ErrorMessages.Strings[1285] ?? ErrorMessages.ReadString(1285, 52815, 93);
		}

		public static string GetString1286()
		{
			return ErrorMessages.Strings[1286] ?? ErrorMessages.ReadString(1286, 52908, 93);
		}

		public static string GetString1287()
		{
			// 53001 + 4 = 53005, the start of GetString1288.
			return ErrorMessages.Strings[1287] ?? ErrorMessages.ReadString(1287, 53001, 4);
		}

		public static string GetString1288()
		{
			return ErrorMessages.Strings[1288] ?? ErrorMessages.ReadString(1288, 53005, 16);
		}

		public static string GetString1289()
		{
			// A length of 7 recurs at 53021, 53049, 53169 and 53176, in GetString1289, 1291, 1295
			// and 1296, and each of these is its own span.
			return ErrorMessages.Strings[1289] ?? ErrorMessages.ReadString(1289, 53021, 7);
		}

		public static string GetString1290()
		{
			return ErrorMessages.Strings[1290] ?? ErrorMessages.ReadString(1290, 53028, 21);
		}

		public static string GetString1291()
		{
			return ErrorMessages.Strings[1291] ?? ErrorMessages.ReadString(1291, 53049, 7);
		}

		public static string GetString1292()
		{
			// 53056 + 94 = 53150, the start of GetString1293.
			return ErrorMessages.Strings[1292] ?? ErrorMessages.ReadString(1292, 53056, 94);
		}

		public static string GetString1293()
		{
			return ErrorMessages.Strings[1293] ?? ErrorMessages.ReadString(1293, 53150, 5);
		}

		public static string GetString1294()
		{
			return ErrorMessages.Strings[1294] ?? ErrorMessages.ReadString(1294, 53155, 14);
		}

		public static string GetString1295()
		{
			return ErrorMessages.Strings[1295] ?? ErrorMessages.ReadString(1295, 53169, 7);
		}

		public static string GetString1296()
		{
			return ErrorMessages.Strings[1296] ?? ErrorMessages.ReadString(1296, 53176, 7);
		}

		public static string GetString1297()
		{
			// 53183 + 8 = 53191, and GetString1298 then takes 10 to 53201.
			return ErrorMessages.Strings[1297] ?? ErrorMessages.ReadString(1297, 53183, 8);
		}

		public static string GetString1298()
		{
			return ErrorMessages.Strings[1298] ?? ErrorMessages.ReadString(1298, 53191, 10);
		}

		public static string GetString1299()
		{
			// 53201 + 34 = 53235, where the 2-unit span of GetString1300 begins.
			return ErrorMessages.Strings[1299] ?? ErrorMessages.ReadString(1299, 53201, 34);
		}

		public static string GetString1300()
		{
			// A span of length 2: 53235 + 2 = 53237, the start of GetString1301.
			return ErrorMessages.Strings[1300] ?? ErrorMessages.ReadString(1300, 53235, 2);
		}

		public static string GetString1301()
		{
			// 53237 + 58 = 53295, and GetString1302 then adds 53 to reach 53348.
			return ErrorMessages.Strings[1301] ?? ErrorMessages.ReadString(1301, 53237, 58);
		}

		public static string GetString1302()
		{
			return ErrorMessages.Strings[1302] ?? ErrorMessages.ReadString(1302, 53295, 53);
		}

		public static string GetString1303()
		{
			// 53348 + 70 = 53418, the start of GetString1304.
			return ErrorMessages.Strings[1303] ?? ErrorMessages.ReadString(1303, 53348, 70);
		}

		public static string GetString1304()
		{
			return ErrorMessages.Strings[1304] ?? ErrorMessages.ReadString(1304, 53418, 4);
		}

		public static string GetString1305()
		{
			return ErrorMessages.Strings[1305] ?? ErrorMessages.ReadString(1305, 53422, 30);
		}

		public static string GetString1306()
		{
			// 53452 + 48 = 53500, and GetString1307 then takes 50 to 53550.
			return ErrorMessages.Strings[1306] ?? ErrorMessages.ReadString(1306, 53452, 48);
		}

		public static string GetString1307()
		{
			return ErrorMessages.Strings[1307] ?? ErrorMessages.ReadString(1307, 53500, 50);
		}

		public static string GetString1308()
		{
			return ErrorMessages.Strings[1308] ?? ErrorMessages.ReadString(1308, 53550, 36);
		}

		public static string GetString1309()
		{
			// 53586 + 42 = 53628, the start of GetString1310.
			return ErrorMessages.Strings[1309] ?? ErrorMessages.ReadString(1309, 53586, 42);
		}

		public static string GetString1310()
		{
			// Another 2-long span: 53628 + 2 = 53630.
			return ErrorMessages.Strings[1310] ?? ErrorMessages.ReadString(1310, 53628, 2);
		}

		public static string GetString1311()
		{
			// 53630 + 48 = 53678, where the one-unit span of GetString1312 begins.
			return ErrorMessages.Strings[1311] ?? ErrorMessages.ReadString(1311, 53630, 48);
		}

		public static string GetString1312()
		{
			// Length 1: 53678 + 1 = 53679, where GetString1313 continues.
			return ErrorMessages.Strings[1312] ?? ErrorMessages.ReadString(1312, 53678, 1);
		}

		public static string GetString1313()
		{
			// 53679 + 19 = 53698, the start of GetString1314.
			return ErrorMessages.Strings[1313] ?? ErrorMessages.ReadString(1313, 53679, 19);
		}

		public static string GetString1314()
		{
			return ErrorMessages.Strings[1314] ?? ErrorMessages.ReadString(1314, 53698, 31);
		}

		public static string GetString1315()
		{
			return ErrorMessages.Strings[1315] ?? ErrorMessages.ReadString(1315, 53729, 46);
		}

		public static string GetString1316()
		{
			// 53775 + 9 = 53784, and GetString1317 then takes 5 to 53789.
			return ErrorMessages.Strings[1316] ?? ErrorMessages.ReadString(1316, 53775, 9);
		}

		public static string GetString1317()
		{
			return ErrorMessages.Strings[1317] ?? ErrorMessages.ReadString(1317, 53784, 5);
		}

		public static string GetString1318()
		{
			return ErrorMessages.Strings[1318] ?? ErrorMessages.ReadString(1318, 53789, 8);
		}

		public static string GetString1319()
		{
			return ErrorMessages.Strings[1319] ?? ErrorMessages.ReadString(1319, 53797, 6);
		}

		public static string GetString1320()
		{
			// 53803 + 21 = 53824, the start of GetString1321.
			return ErrorMessages.Strings[1320] ?? ErrorMessages.ReadString(1320, 53803, 21);
		}

		public static string GetString1321()
		{
			// This entry and GetString1322 both take 5, at 53824 and 53829, and GetString1323 then
			// starts at 53834.
			return ErrorMessages.Strings[1321] ?? ErrorMessages.ReadString(1321, 53824, 5);
		}

		public static string GetString1322()
		{
			return ErrorMessages.Strings[1322] ?? ErrorMessages.ReadString(1322, 53829, 5);
		}

		public static string GetString1323()
		{
			// 53834 + 40 = 53874, the start of GetString1324.
			return ErrorMessages.Strings[1323] ?? ErrorMessages.ReadString(1323, 53834, 40);
		}

		public static string GetString1324()
		{
			return ErrorMessages.Strings[1324] ?? ErrorMessages.ReadString(1324, 53874, 5);
		}

		public static string GetString1325()
		{
			return ErrorMessages.Strings[1325] ?? ErrorMessages.ReadString(1325, 53879, 14);
		}

		public static string GetString1326()
		{
			// 53893 + 34 = 53927, and GetString1327 then adds 33 to reach 53960.
			return ErrorMessages.Strings[1326] ?? ErrorMessages.ReadString(1326, 53893, 34);
		}

		public static string GetString1327()
		{
			return ErrorMessages.Strings[1327] ?? ErrorMessages.ReadString(1327, 53927, 33);
		}

		public static string GetString1328()
		{
			return ErrorMessages.Strings[1328] ?? ErrorMessages.ReadString(1328, 53960, 50);
		}

		public static string GetString1329()
		{
			// 54010 + 90 = 54100, and GetString1330 then takes 93 to 54193.
			return ErrorMessages.Strings[1329] ?? ErrorMessages.ReadString(1329, 54010, 90);
		}

		public static string GetString1330()
		{
			return ErrorMessages.Strings[1330] ?? ErrorMessages.ReadString(1330, 54100, 93);
		}

		public static string GetString1331()
		{
			return ErrorMessages.Strings[1331] ?? ErrorMessages.ReadString(1331, 54193, 40);
		}

		public static string GetString1332()
		{
			// 54233 + 34 = 54267, the start of GetString1333.
			return ErrorMessages.Strings[1332] ?? ErrorMessages.ReadString(1332, 54233, 34);
		}

		public static string GetString1333()
		{
			return ErrorMessages.Strings[1333] ?? ErrorMessages.ReadString(1333, 54267, 31);
		}

		public static string GetString1334()
		{
			return ErrorMessages.Strings[1334] ?? ErrorMessages.ReadString(1334, 54298, 14);
		}

		public static string GetString1335()
		{
			// 54312 + 30 = 54342. GetString1336 then adds 42 to reach 54384, the start of the
			// three 31-unit spans.
			return ErrorMessages.Strings[1335] ?? ErrorMessages.ReadString(1335, 54312, 30);
		}

		public static string GetString1336()
		{
			return ErrorMessages.Strings[1336] ?? ErrorMessages.ReadString(1336, 54342, 42);
		}

		public static string GetString1337()
		{
			// Three consecutive spans of length 31 start here: 54384, 54415 and 54446. They end at
			// 54477, where GetString1340 begins.
			return ErrorMessages.Strings[1337] ?? ErrorMessages.ReadString(1337, 54384, 31);
		}

		public static string GetString1338()
		{
			return ErrorMessages.Strings[1338] ?? ErrorMessages.ReadString(1338, 54415, 31);
		}

		public static string GetString1339()
		{
			return ErrorMessages.Strings[1339] ?? ErrorMessages.ReadString(1339, 54446, 31);
		}

		public static string GetString1340()
		{
			// 54477 + 15 = 54492, the start of GetString1341.
			return ErrorMessages.Strings[1340] ?? ErrorMessages.ReadString(1340, 54477, 15);
		}

		public static string GetString1341()
		{
			return ErrorMessages.Strings[1341] ?? ErrorMessages.ReadString(1341, 54492, 51);
		}

		public static string GetString1342()
		{
			// 54543 + 12 = 54555, and GetString1343 then takes 5 to 54560.
			return ErrorMessages.Strings[1342] ?? ErrorMessages.ReadString(1342, 54543, 12);
		}

		public static string GetString1343()
		{
			return ErrorMessages.Strings[1343] ?? ErrorMessages.ReadString(1343, 54555, 5);
		}

		public static string GetString1344()
		{
			// This entry and GetString1345 both read 16: 54560 + 16 = 54576 and 54576 + 16 =
			// 54592.
			return ErrorMessages.Strings[1344] ?? ErrorMessages.ReadString(1344, 54560, 16);
		}

		public static string GetString1345()
		{
			return ErrorMessages.Strings[1345] ?? ErrorMessages.ReadString(1345, 54576, 16);
		}

		public static string GetString1346()
		{
			return ErrorMessages.Strings[1346] ?? ErrorMessages.ReadString(1346, 54592, 4);
		}

		public static string GetString1347()
		{
			// 54596 + 12 = 54608, where the 2-unit span of GetString1348 starts.
			return ErrorMessages.Strings[1347] ?? ErrorMessages.ReadString(1347, 54596, 12);
		}

		public static string GetString1348()
		{
			// Length 2: 54608 + 2 = 54610.
			return ErrorMessages.Strings[1348] ?? ErrorMessages.ReadString(1348, 54608, 2);
		}

		public static string GetString1349()
		{
			// 54610 + 24 = 54634, the start of GetString1350.
			return ErrorMessages.Strings[1349] ?? ErrorMessages.ReadString(1349, 54610, 24);
		}

		public static string GetString1350()
		{
			// Length 2 again: 54634 + 2 = 54636.
			return ErrorMessages.Strings[1350] ?? ErrorMessages.ReadString(1350, 54634, 2);
		}

		public static string GetString1351()
		{
			// 54636 + 65 = 54701. The two 16-unit spans of GetString1352 and GetString1353 follow
			// at 54701 and 54717.
			return ErrorMessages.Strings[1351] ?? ErrorMessages.ReadString(1351, 54636, 65);
		}

		public static string GetString1352()
		{
			return ErrorMessages.Strings[1352] ?? ErrorMessages.ReadString(1352, 54701, 16);
		}

		public static string GetString1353()
		{
			return ErrorMessages.Strings[1353] ?? ErrorMessages.ReadString(1353, 54717, 16);
		}

		public static string GetString1354()
		{
			// Here 54733 + 104 = 54837, and the 2-long span of GetString1355 starts there.
			return ErrorMessages.Strings[1354] ?? ErrorMessages.ReadString(1354, 54733, 104);
		}

		public static string GetString1355()
		{
			return ErrorMessages.Strings[1355] ?? ErrorMessages.ReadString(1355, 54837, 2);
		}

		public static string GetString1356()
		{
			// 54839 + 12 = 54851, the start of GetString1357.
			return ErrorMessages.Strings[1356] ?? ErrorMessages.ReadString(1356, 54839, 12);
		}

		public static string GetString1357()
		{
			return ErrorMessages.Strings[1357] ?? ErrorMessages.ReadString(1357, 54851, 20);
		}

		public static string GetString1358()
		{
			return ErrorMessages.Strings[1358] ?? ErrorMessages.ReadString(1358, 54871, 15);
		}

		public static string GetString1359()
		{
			// 54886 + 12 = 54898, and GetString1360 then takes 19 to 54917.
			return ErrorMessages.Strings[1359] ?? ErrorMessages.ReadString(1359, 54886, 12);
		}

		public static string GetString1360()
		{
			return ErrorMessages.Strings[1360] ?? ErrorMessages.ReadString(1360, 54898, 19);
		}

		public static string GetString1361()
		{
			return ErrorMessages.Strings[1361] ?? ErrorMessages.ReadString(1361, 54917, 21);
		}

		public static string GetString1362()
		{
			// 54938 + 15 = 54953, and GetString1363 then adds 17 to reach 54970.
			return ErrorMessages.Strings[1362] ?? ErrorMessages.ReadString(1362, 54938, 15);
		}

		public static string GetString1363()
		{
			return ErrorMessages.Strings[1363] ?? ErrorMessages.ReadString(1363, 54953, 17);
		}

		public static string GetString1364()
		{
			// Length 1: 54970 + 1 = 54971.
			return ErrorMessages.Strings[1364] ?? ErrorMessages.ReadString(1364, 54970, 1);
		}

		public static string GetString1365()
		{
			// 54971 + 4 = 54975, the start of GetString1366.
			return ErrorMessages.Strings[1365] ?? ErrorMessages.ReadString(1365, 54971, 4);
		}

		public static string GetString1366()
		{
			return ErrorMessages.Strings[1366] ?? ErrorMessages.ReadString(1366, 54975, 9);
		}

		public static string GetString1367()
		{
			return ErrorMessages.Strings[1367] ?? ErrorMessages.ReadString(1367, 54984, 13);
		}

		public static string GetString1368()
		{
			// 54997 + 30 = 55027, and GetString1369 then takes 20 to 55047.
			return ErrorMessages.Strings[1368] ?? ErrorMessages.ReadString(1368, 54997, 30);
		}

		public static string GetString1369()
		{
			return ErrorMessages.Strings[1369] ?? ErrorMessages.ReadString(1369, 55027, 20);
		}

		public static string GetString1370()
		{
			return ErrorMessages.Strings[1370] ?? ErrorMessages.ReadString(1370, 55047, 25);
		}

		public static string GetString1371()
		{
			// 55072 + 12 = 55084, the start of GetString1372.
			return ErrorMessages.Strings[1371] ?? ErrorMessages.ReadString(1371, 55072, 12);
		}

		public static string GetString1372()
		{
			return ErrorMessages.Strings[1372] ?? ErrorMessages.ReadString(1372, 55084, 32);
		}

		public static string GetString1373()
		{
			return ErrorMessages.Strings[1373] ?? ErrorMessages.ReadString(1373, 55116, 16);
		}

		public static string GetString1374()
		{
			// 55132 + 17 = 55149, and GetString1375 then takes 8 to 55157.
			return ErrorMessages.Strings[1374] ?? ErrorMessages.ReadString(1374, 55132, 17);
		}

		public static string GetString1375()
		{
			return ErrorMessages.Strings[1375] ?? ErrorMessages.ReadString(1375, 55149, 8);
		}

		public static string GetString1376()
		{
			return ErrorMessages.Strings[1376] ?? ErrorMessages.ReadString(1376, 55157, 21);
		}

		public static string GetString1377()
		{
			// 55178 + 13 = 55191, the start of GetString1378.
			return ErrorMessages.Strings[1377] ?? ErrorMessages.ReadString(1377, 55178, 13);
		}

		public static string GetString1378()
		{
			return ErrorMessages.Strings[1378] ?? ErrorMessages.ReadString(1378, 55191, 21);
		}

		public static string GetString1379()
		{
			// 55212 + 28 = 55240, the start of GetString1380.
			return ErrorMessages.Strings[1379] ?? ErrorMessages.ReadString(1379, 55212, 28);
		}

		public static string GetString1380()
		{
			return ErrorMessages.Strings[1380] ?? ErrorMessages.ReadString(1380, 55240, 15);
		}

		public static string GetString1381()
		{
			return ErrorMessages.Strings[1381] ?? ErrorMessages.ReadString(1381, 55255, 11);
		}

		public static string GetString1382()
		{
			// 55266 + 59 = 55325, and GetString1383 then adds 56 to reach 55381.
			return ErrorMessages.Strings[1382] ?? ErrorMessages.ReadString(1382, 55266, 59);
		}

		public static string GetString1383()
		{
			return ErrorMessages.Strings[1383] ?? ErrorMessages.ReadString(1383, 55325, 56);
		}

		public static string GetString1384()
		{
			// 55381 + 31 = 55412, where the one-unit span of GetString1385 begins.
			return ErrorMessages.Strings[1384] ?? ErrorMessages.ReadString(1384, 55381, 31);
		}

		public static string GetString1385()
		{
			// Length 1: 55412 + 1 = 55413, the start of GetString1386.
			return ErrorMessages.Strings[1385] ?? ErrorMessages.ReadString(1385, 55412, 1);
		}

		public static string GetString1386()
		{
			return ErrorMessages.Strings[1386] ?? ErrorMessages.ReadString(1386, 55413, 20);
		}

		public static string GetString1387()
		{
			// 55433 + 11 = 55444, the start of GetString1388.
			return ErrorMessages.Strings[1387] ?? ErrorMessages.ReadString(1387, 55433, 11);
		}

		public static string GetString1388()
		{
			return ErrorMessages.Strings[1388] ?? ErrorMessages.ReadString(1388, 55444, 16);
		}

		public static string GetString1389()
		{
			return ErrorMessages.Strings[1389] ?? ErrorMessages.ReadString(1389, 55460, 11);
		}

		public static string GetString1390()
		{
			// 55471 + 13 = 55484, and GetString1391 then takes 14 to 55498.
			return ErrorMessages.Strings[1390] ?? ErrorMessages.ReadString(1390, 55471, 13);
		}

		public static string GetString1391()
		{
			return ErrorMessages.Strings[1391] ?? ErrorMessages.ReadString(1391, 55484, 14);
		}

		public static string GetString1392()
		{
			// 55498 + 24 = 55522, the start of GetString1393.
			return ErrorMessages.Strings[1392] ?? ErrorMessages.ReadString(1392, 55498, 24);
		}

		public static string GetString1393()
		{
			// This entry and GetString1394 both read 18: 55522 + 18 = 55540 and 55540 + 18 =
			// 55558.
			return ErrorMessages.Strings[1393] ?? ErrorMessages.ReadString(1393, 55522, 18);
		}

		public static string GetString1394()
		{
			return ErrorMessages.Strings[1394] ?? ErrorMessages.ReadString(1394, 55540, 18);
		}

		public static string GetString1395()
		{
			// 55558 + 16 = 55574, the start of GetString1396.
			return ErrorMessages.Strings[1395] ?? ErrorMessages.ReadString(1395, 55558, 16);
		}

		/// <summary>
		/// The 336 entries 1061 through 1396 together cover 55621 - 33127 = 22494 units of the
		/// chain.
		/// </summary>
		public static string GetString1396()
		{
			// This span runs 55574 + 47 = 55621. Strings is indexed before ReadString is ever
			// reached, so Strings must accept index 1396 for this accessor to read anything.
			return ErrorMessages.Strings[1396] ?? ErrorMessages.ReadString(1396, 55574, 47);
		}

		/// <summary>
		/// Follows the same pattern at index 1397, starting where GetString1396 ends and running 16
		/// units to 55637. Index 1397 is the last slot of the 1398-element Strings array. An
		/// accessor at index 1398 would throw IndexOutOfRangeException on its first read of
		/// Strings, before ReadString is reached.
		/// </summary>
		public static string E()
		{
			return ErrorMessages.Strings[1397] ?? ErrorMessages.ReadString(1397, 55621, 16);
		}

		// Stand-in: the packed data behind this table is missing. ReadString reads, decodes and
		// holds nothing; it puts string.Empty in the entry's slot and returns it.
		static readonly string[] Strings = new string[1398];

		/// <summary>
		/// Fills the slot named by index and returns the same value, because a C# assignment
		/// expression yields the value it assigns. As shown, the value is string.Empty, so each
		/// accessor here yields an empty string. Because that value is not null, the next call for
		/// the same index stops at the ?? check. The index must lie between 0 and 1397 for the
		/// write to succeed.
		/// </summary>
		static string ReadString(int index, int start, int length)
		{
			// The slot is written before the value is returned, so the caller and the array hold
			// the same string. A repeated call for an index only writes string.Empty over
			// string.Empty.
			return ErrorMessages.Strings[index] = string.Empty;
		}
	}
}
