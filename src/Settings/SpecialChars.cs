/*
 * Defines a fixed catalogue of special characters. Each entry is a SpecialChar built from four
 * arguments: a bracketed tag, a display string, a German label and an integer. Every field holds
 * one entry, and the integers run without gaps from 127 to 253 in declaration order. AsList
 * gathers all 127 entries into a fresh list in that same order, so each entry's list position
 * stays in step with its integer. Nothing here looks entries up or changes them; callers read the
 * fields directly or walk the list.
 */
using System.Collections.Generic;

namespace privaLia.Settings
{
	/// <summary>
	/// The fields are instance field initializers rather than static ones, so each instance builds
	/// its own set of SpecialChar objects when it is constructed. Two SpecialChars instances
	/// therefore hold different objects made from equal arguments. The fields are public and
	/// writable, so a caller that assigns one replaces the entry that later AsList calls return.
	/// </summary>
	public class SpecialChars
	{
		/// <summary>
		/// First entry, with the lowest number, 127. Every following field adds one, so an entry's
		/// number minus 127 gives its index in the AsList result.
		/// </summary>
		public SpecialChar SPEC_YEN = new SpecialChar("[YEN]", "¥", "Yen", 127);

		/// <summary>
		/// Tag case carries meaning: upper-case A here and lower-case a from SPEC_a_AKUT on are
		/// separate entries. Tags must be compared case-sensitively, or pairs such as [A_AKUT] and
		/// [a_AKUT] would collapse into one.
		/// </summary>
		public SpecialChar SPEC_A_AKUT = new SpecialChar("[A_AKUT]", "Á", "A mit Akut", 128);

		public SpecialChar SPEC_A_DOTS = new SpecialChar("[A_DOTS]", "Ä", "A mit Doppelpunkt", 129);

		/// <summary>
		/// [AE] here and [ae] at 151 differ only by case, as do [CEDI] and [cedi], and [OE] and
		/// [oe].
		/// </summary>
		public SpecialChar SPEC_AE = new SpecialChar("[AE]", "", "AE", 130);

		public SpecialChar SPEC_CEDI = new SpecialChar("[CEDI]", "", "Cedi", 131);

		public SpecialChar SPEC_E_AKUT = new SpecialChar("[E_AKUT]", "É", "E mit Akut", 132);

		public SpecialChar SPEC_E_DOTS = new SpecialChar("[E_DOTS]", "", "E mit Doppelpunkt", 133);

		public SpecialChar SPEC_I_AKUT = new SpecialChar("[I_AKUT]", "Í", "I mit Akut", 134);

		public SpecialChar SPEC_I_DOTS = new SpecialChar("[I_DOTS]", "", "I mit Doppelpunkt", 135);

		/// <summary>
		/// Each tag starts with [ and ends with ], with no other bracket inside, so no tag can
		/// occur within another. For example, [LINE] at 230 is not found inside [D_LINE], [a_LINE]
		/// or [o_LINE], and a substring search for one tag cannot hit a longer one.
		/// </summary>
		public SpecialChar SPEC_D_LINE = new SpecialChar("[D_LINE]", "", "D mit Strich", 136);

		public SpecialChar SPEC_N_AKUT = new SpecialChar("[N_AKUT]", "", "N mit Akut", 137);

		public SpecialChar SPEC_O_AKUT = new SpecialChar("[O_AKUT]", "Ó", "O mit Akut", 138);

		public SpecialChar SPEC_O_DOTS = new SpecialChar("[O_DOTS]", "Ö", "O mit Doppelpunkt", 139);

		public SpecialChar SPEC_U_AKUT = new SpecialChar("[U_AKUT]", "Ú", "U mit Akut", 140);

		public SpecialChar SPEC_U_DOTS = new SpecialChar("[U_DOTS]", "Ü", "U mit Doppelpunkt", 141);

		public SpecialChar SPEC_Y_AKUT = new SpecialChar("[Y_AKUT]", "Ý", "Y mit Akut", 142);

		public SpecialChar SPEC_THORN = new SpecialChar("[THORN]", "Þ", "Thorn", 143);

		/// <summary>
		/// The first run of upper-case letters ends here at 144; the lower-case block starts at 145
		/// with SPEC_a_AKUT.
		/// </summary>
		public SpecialChar SPEC_SZ = new SpecialChar("[SZ]", "ß", "Scharfes S", 144);

		public SpecialChar SPEC_a_AKUT = new SpecialChar("[a_AKUT]", "á", "a mit Akut", 145);

		public SpecialChar SPEC_a_GRAVIS = new SpecialChar("[a_GRAVIS]", "à", "A mit Gravis", 146);

		/// <summary>
		/// The tag shortens CIRCUMFLEX to CIR, so [a_CIR] cannot be derived from the field name.
		/// The same holds for the e, i, o and u circumflex entries and for [EXCL_CIRC],
		/// [CIRC_LINE], [SPACE_4] and [SPACE_10].
		/// </summary>
		public SpecialChar SPEC_a_CIRCUMFLEX = new SpecialChar("[a_CIR]", "â", "A mit Zirkumflex", 147);

		public SpecialChar SPEC_a_LINE = new SpecialChar("[a_LINE]", "", "a mit Strich", 148);

		public SpecialChar SPEC_a_DOTS = new SpecialChar("[a_DOTS]", "ä", "a mit Doppelpunkt", 149);

		public SpecialChar SPEC_a_DOT = new SpecialChar("[a_DOT]", "", "a mit Punkt", 150);

		public SpecialChar SPEC_ae = new SpecialChar("[ae]", "æ", "ae", 151);

		public SpecialChar SPEC_cedi = new SpecialChar("[cedi]", "ç", "cedi", 152);

		public SpecialChar SPEC_e_AKUT = new SpecialChar("[e_AKUT]", "é", "e mit Akut", 153);

		public SpecialChar SPEC_e_GRAVIS = new SpecialChar("[e_GRAVIS]", "è", "e mit Gravis", 154);

		public SpecialChar SPEC_e_CIRCUMFLEX = new SpecialChar("[e_CIR]", "ê", "e mit Zirkumflex", 155);

		public SpecialChar SPEC_e_DOTS = new SpecialChar("[e_DOTS]", "ë", "e mit Doppelpunkt", 156);

		public SpecialChar SPEC_i_AKUT = new SpecialChar("[i_AKUT]", "í", "i mit Akut", 157);

		public SpecialChar SPEC_i_GRAVIS = new SpecialChar("[i_GRAVIS]", "ì", "i mit Gravis", 158);

		public SpecialChar SPEC_i_CIRCUMFLEX = new SpecialChar("[i_CIR]", "î", "i mit Zirkumflex", 159);

		/// <summary>
		/// Symbols are mixed in with letters rather than grouped. The Euro entry at 160 and
		/// SPEC_SPACE_4PT at 161 sit between i with circumflex at 159 and i with dots at 162. The
		/// numbering is therefore not alphabetical, and an entry's number cannot be inferred from
		/// its letter.
		/// </summary>
		public SpecialChar SPEC_EURO = new SpecialChar("[EURO]", "€", "Euro", 160);

		public SpecialChar SPEC_SPACE_4PT = new SpecialChar("[SPACE_4]", "", "4 Pixel breites Space", 161);

		public SpecialChar SPEC_i_DOTS = new SpecialChar("[i_DOTS]", "ï", "i mit Doppelpunkt", 162);

		public SpecialChar SPEC_n_LINE = new SpecialChar("[n_LINE]", "", "n mit Strich", 163);

		public SpecialChar SPEC_o_AKUT = new SpecialChar("[o_AKUT]", "ó", "o mit Akut", 164);

		public SpecialChar SPEC_o_GRAVIS = new SpecialChar("[o_GRAVIS]", "ò", "o mit Gravis", 165);

		public SpecialChar SPEC_o_CIRCUMFLEX = new SpecialChar("[o_CIR]", "ô", "o mit Zirkumflex", 166);

		public SpecialChar SPEC_o_LINE = new SpecialChar("[o_LINE]", "", "o mit Strich", 167);

		public SpecialChar SPEC_o_DOTS = new SpecialChar("[o_DOTS]", "ö", "o mit Doppelpunkt", 168);

		public SpecialChar SPEC_o_CROSSLINE = new SpecialChar("[o_CROSSLINE]", "", "o mit Querstrich", 169);

		public SpecialChar SPEC_u_GRAVIS = new SpecialChar("[u_GRAVIS]", "ù", "u mit Gravis", 170);

		public SpecialChar SPEC_u_AKUT = new SpecialChar("[u_AKUT]", "ú", "u mit Akut", 171);

		public SpecialChar SPEC_u_CIRCUMFLEX = new SpecialChar("[u_CIR]", "û", "u mit Zirkumflex", 172);

		public SpecialChar SPEC_u_DOTS = new SpecialChar("[u_DOTS]", "ü", "u mit Doppelpunkt", 173);

		public SpecialChar SPEC_y_AKUT = new SpecialChar("[y_AKUT]", "ý", "y mit Akut", 174);

		public SpecialChar SPEC_y_DOTS = new SpecialChar("[y_DOTS]", "", "y mit Doppelpunkt", 175);

		/// <summary>
		/// More upper-case letters appear here, at 176, 178 and 179, well after the lower-case
		/// block, so capital letters are not confined to one range.
		/// </summary>
		public SpecialChar SPEC_S_CARON = new SpecialChar("[S_CARON]", "", "S mit Caron", 176);

		public SpecialChar SPEC_EXCLAMATION_CIRCLE = new SpecialChar("[EXCL_CIRC]", "", "Ausrufezeichen in Kreis", 177);

		public SpecialChar SPEC_Y_DOTS = new SpecialChar("[Y_DOTS]", "Ÿ", "Y mit Doppelpunkt", 178);

		public SpecialChar SPEC_Z_CARON = new SpecialChar("[Z_CARON]", "", "Z mit Caron", 179);

		public SpecialChar SPEC_CIRCUMFLEX = new SpecialChar("[CIRCUMFLEX]", "^", "Zirkumflex", 180);

		public SpecialChar SPEC_PROMILLE = new SpecialChar("[PROMILLE]", "", "Promille", 181);

		public SpecialChar SPEC_CIRCLE_LINE = new SpecialChar("[CIRC_LINE]", "", "Kreis mit Querstrich", 182);

		public SpecialChar SPEC_HOURGLASS = new SpecialChar("[HOURGLASS]", "", "Sanduhr", 183);

		/// <summary>
		/// [oe] and [OE] take neighbouring numbers, 184 and 185, unlike [ae] and [AE], which are 21
		/// apart (151 and 130).
		/// </summary>
		public SpecialChar SPEC_oe = new SpecialChar("[oe]", "", "oe", 184);

		public SpecialChar SPEC_OE = new SpecialChar("[OE]", "", "OE", 185);

		public SpecialChar SPEC_EXCLAMATION_INV = new SpecialChar("[EXCL_INV]", "", "Umgedrehtes Ausrufezeichen", 186);

		public SpecialChar SPEC_QUESTION_INV = new SpecialChar("[QUEST_INV]", "", "Umgedrehtes Fragezeichen", 187);

		public SpecialChar SPEC_POUND = new SpecialChar("[POUND]", "£", "Pfund", 188);

		public SpecialChar SPEC_PENNY = new SpecialChar("[PENNY]", "", "Penny", 189);

		public SpecialChar SPEC_PARAGRAPH = new SpecialChar("[PARAGRAPH]", "§", "Paragraph", 190);

		public SpecialChar SPEC_COPYRIGHT = new SpecialChar("[COPYRIGHT]", "", "Copyright", 191);

		public SpecialChar SPEC_CROSS = new SpecialChar("[CROSS]", "", "Kreuz", 192);

		public SpecialChar SPEC_SEAMINE = new SpecialChar("[SEAMINE]", "", "Seemine", 193);

		/// <summary>
		/// [PROTECTION_EMPTY] at 194 and [PROTECTION_FULL] at 196 pair by name but are not
		/// adjacent, because SPEC_PILL takes 195 between them. Code that treats such pairs as
		/// consecutive numbers would pick the wrong entry.
		/// </summary>
		public SpecialChar SPEC_PROTECTION_EMPTY = new SpecialChar("[PROTECTION_EMPTY]", "", "Leeres Schutzschild", 194);

		public SpecialChar SPEC_PILL = new SpecialChar("[PILL]", "", "Pille", 195);

		public SpecialChar SPEC_PROTECTION_FULL = new SpecialChar("[PROTECTION_FULL]", "", "Volles Schutzschild", 196);

		public SpecialChar SPEC_HOUSE = new SpecialChar("[HOUSE]", "", "Haus", 197);

		public SpecialChar SPEC_BOMB = new SpecialChar("[BOMB]", "", "Bombe", 198);

		public SpecialChar SPEC_CUP = new SpecialChar("[CUP]", "", "Pokal", 199);

		public SpecialChar SPEC_WHINE = new SpecialChar("[WHINE]", "", "Weinglas", 200);

		public SpecialChar SPEC_CHAMPAINE = new SpecialChar("[CHAMPAINE]", "", "Sektglas", 201);

		public SpecialChar SPEC_SHOT = new SpecialChar("[SHOT]", "", "Shotglas", 202);

		public SpecialChar SPEC_WHISKEY = new SpecialChar("[WHISKEY]", "", "Whiskeyglas", 203);

		public SpecialChar SPEC_COCKTAIL = new SpecialChar("[COCKTAIL]", "", "Cocktailglas", 204);

		public SpecialChar SPEC_LONGDRINK = new SpecialChar("[LONGDRINK]", "", "Longdrinkglas", 205);

		public SpecialChar SPEC_GRAPPA = new SpecialChar("[GRAPPA]", "", "Grappaglas", 206);

		public SpecialChar SPEC_MARGARITA = new SpecialChar("[MARGARITA]", "", "Margaritaglas", 207);

		public SpecialChar SPEC_MARTINI = new SpecialChar("[MARTINI]", "", "Martiniglas", 208);

		public SpecialChar SPEC_BEER = new SpecialChar("[BEER]", "", "Bierglas", 209);

		public SpecialChar SPEC_COFFEE = new SpecialChar("[COFFEE]", "", "Kaffeetasse", 210);

		public SpecialChar SPEC_JAR = new SpecialChar("[JAR]", "", "Humpen", 211);

		/// <summary>
		/// The five arrow entries occupy 212 to 216, in the order left, right, up, down,
		/// up-and-down.
		/// </summary>
		public SpecialChar SPEC_ARROW_LEFT = new SpecialChar("[ARROW_LEFT]", "", "Pfeil links", 212);

		public SpecialChar SPEC_ARROW_RIGHT = new SpecialChar("[ARROW_RIGHT]", "", "Pfeil rechts", 213);

		public SpecialChar SPEC_ARROW_UP = new SpecialChar("[ARROW_UP]", "", "Pfeil oben", 214);

		public SpecialChar SPEC_ARROW_DOWN = new SpecialChar("[ARROW_DOWN]", "", "Pfeil unten", 215);

		public SpecialChar SPEC_ARROW_UP_DOWN = new SpecialChar("[ARROW_UP_DOWN]", "", "Pfeil oben und unten", 216);

		public SpecialChar SPEC_DISCETTE = new SpecialChar("[DISCETTE]", "", "Diskette", 217);

		public SpecialChar SPEC_PLAY = new SpecialChar("[PLAY]", "", "Play", 218);

		public SpecialChar SPEC_REWIND = new SpecialChar("[REWIND]", "", "Zurückspulen", 219);

		public SpecialChar SPEC_SKIP_BACK = new SpecialChar("[SKIP_BACK]", "", "Skip back", 220);

		public SpecialChar SPEC_SKIP_FORWARD = new SpecialChar("[SKIP_FORWARD]", "", "Skip forward", 221);

		public SpecialChar SPEC_PAUSE = new SpecialChar("[PAUSE]", "", "Pause", 222);

		public SpecialChar SPEC_STOP = new SpecialChar("[STOP]", "", "Stop", 223);

		/// <summary>
		/// The three energy element entries take 224, 225 and 226, in the order start, full, empty.
		/// </summary>
		public SpecialChar SPEC_ENERGYELEMENT_START = new SpecialChar("[ENERGYELEMENT_START]", "", "Energieelement Start", 224);

		public SpecialChar SPEC_ENERGYELEMENT_FULL = new SpecialChar("[ENERGYELEMENT_FULL]", "", "Energieelement voll", 225);

		public SpecialChar SPEC_ENERGYELEMENT_EMPTY = new SpecialChar("[ENERGYELEMENT_EMPTY]", "", "Energieelement leer", 226);

		public SpecialChar SPEC_TRIANGLE_SMALL = new SpecialChar("[TRIANGLE_SMALL]", "", "Dreieck klein", 227);

		public SpecialChar SPEC_FOOTBALL = new SpecialChar("[FOOTBALL]", "", "Fussball", 228);

		public SpecialChar SPEC_SCALE = new SpecialChar("[SCALE]", "", "Waage", 229);

		public SpecialChar SPEC_LINE = new SpecialChar("[LINE]", "", "Linie", 230);

		public SpecialChar SPEC_HANS = new SpecialChar("[HANS]", "", "Hans", 231);

		public SpecialChar SPEC_PIRATE = new SpecialChar("[PIRATE]", "", "Piratensymbol", 232);

		public SpecialChar SPEC_LOCK_CLOSED = new SpecialChar("[LOCK_CLOSED]", "", "Schloss zu", 233);

		public SpecialChar SPEC_LOCK_OPEN = new SpecialChar("[LOCK_OPEN]", "", "Schloss offen", 234);

		public SpecialChar SPEC_GHOST = new SpecialChar("[GHOST]", "", "Geist", 235);

		public SpecialChar SPEC_LIGHTNING = new SpecialChar("[LIGHTNING]", "", "Blitz", 236);

		public SpecialChar SPEC_KEY = new SpecialChar("[KEY]", "", "Schlüssel", 237);

		public SpecialChar SPEC_CROWN = new SpecialChar("[CROWN]", "", "Krone", 238);

		public SpecialChar SPEC_HEART = new SpecialChar("[HEART]", "", "Herz", 239);

		public SpecialChar SPEC_PLUG = new SpecialChar("[PLUG]", "", "Netzstecker", 240);

		public SpecialChar SPEC_LAPTOP = new SpecialChar("[LAPTOP]", "", "Laptop", 241);

		/// <summary>
		/// The three smiley entries take 242 to 244: happy, sad, angry.
		/// </summary>
		public SpecialChar SPEC_SMILEY_HAPPY = new SpecialChar("[SMILEY_HAPPY]", "", "Smiley lachend", 242);

		public SpecialChar SPEC_SMILEY_SAD = new SpecialChar("[SMILEY_SAD]", "", "Smiley traurig", 243);

		public SpecialChar SPEC_SMILEY_ANGRY = new SpecialChar("[SMILEY_ANGRY]", "", "Smiley böse", 244);

		public SpecialChar SPEC_CACTUS = new SpecialChar("[CACTUS]", "", "Kaktus", 245);

		public SpecialChar SPEC_MONSTER = new SpecialChar("[MONSTER]", "", "Monster", 246);

		public SpecialChar SPEC_EYE = new SpecialChar("[EYE]", "", "Auge", 247);

		public SpecialChar SPEC_INFINITE = new SpecialChar("[INFINITE]", "", "Unendlich", 248);

		/// <summary>
		/// [TRIANGLE] at 249 and [TRIANGLE_SMALL] at 227 share a name stem but are far apart in
		/// number.
		/// </summary>
		public SpecialChar SPEC_TRIANGLE = new SpecialChar("[TRIANGLE]", "", "Dreieck", 249);

		public SpecialChar SPEC_CARO = new SpecialChar("[CARO]", "", "Karo", 250);

		public SpecialChar SPEC_PENIS = new SpecialChar("[PENIS]", "", "Penis", 251);

		/// <summary>
		/// [SPACE_10] and [SPACE_NEG] close the set at 252 and 253. Together with [SPACE_4] at 161
		/// they form three space entries whose numbers are not all adjacent.
		/// </summary>
		public SpecialChar SPEC_SPACE_10PT = new SpecialChar("[SPACE_10]", "", "10 Pixel breites Space", 252);

		/// <summary>
		/// Last and highest entry, 253. A new field would take 254 and must also be appended at the
		/// end of AsList to keep list position equal to number minus 127.
		/// </summary>
		public SpecialChar SPEC_SPACE_NEG = new SpecialChar("[SPACE_NEG]", "", "Negatives Space", 253);

		/// <summary>
		/// Builds a new List on each call, holding the 127 fields in declaration order; for
		/// example, SPEC_EURO (160) sits at index 160 - 127 = 33. The list holds references to this
		/// instance's objects. Adding or removing list items leaves the fields untouched, but the
		/// objects themselves are shared with the fields.
		/// </summary>
		public List<SpecialChar> AsList()
		{
			// The order here must mirror the field numbering. A field left out of this initializer
			// would still exist on the class but never appear in the list.
			return new List<SpecialChar>
			{
				this.SPEC_YEN,
				this.SPEC_A_AKUT,
				this.SPEC_A_DOTS,
				this.SPEC_AE,
				this.SPEC_CEDI,
				this.SPEC_E_AKUT,
				this.SPEC_E_DOTS,
				this.SPEC_I_AKUT,
				this.SPEC_I_DOTS,
				this.SPEC_D_LINE,
				this.SPEC_N_AKUT,
				this.SPEC_O_AKUT,
				this.SPEC_O_DOTS,
				this.SPEC_U_AKUT,
				this.SPEC_U_DOTS,
				this.SPEC_Y_AKUT,
				this.SPEC_THORN,
				this.SPEC_SZ,
				this.SPEC_a_AKUT,
				this.SPEC_a_GRAVIS,
				this.SPEC_a_CIRCUMFLEX,
				this.SPEC_a_LINE,
				this.SPEC_a_DOTS,
				this.SPEC_a_DOT,
				this.SPEC_ae,
				this.SPEC_cedi,
				this.SPEC_e_AKUT,
				this.SPEC_e_GRAVIS,
				this.SPEC_e_CIRCUMFLEX,
				this.SPEC_e_DOTS,
				this.SPEC_i_AKUT,
				this.SPEC_i_GRAVIS,
				this.SPEC_i_CIRCUMFLEX,
				this.SPEC_EURO,
				this.SPEC_SPACE_4PT,
				this.SPEC_i_DOTS,
				this.SPEC_n_LINE,
				this.SPEC_o_AKUT,
				this.SPEC_o_GRAVIS,
				this.SPEC_o_CIRCUMFLEX,
				this.SPEC_o_LINE,
				this.SPEC_o_DOTS,
				this.SPEC_o_CROSSLINE,
				this.SPEC_u_GRAVIS,
				this.SPEC_u_AKUT,
				this.SPEC_u_CIRCUMFLEX,
				this.SPEC_u_DOTS,
				this.SPEC_y_AKUT,
				this.SPEC_y_DOTS,
				this.SPEC_S_CARON,
				this.SPEC_EXCLAMATION_CIRCLE,
				this.SPEC_Y_DOTS,
				this.SPEC_Z_CARON,
				this.SPEC_CIRCUMFLEX,
				this.SPEC_PROMILLE,
				this.SPEC_CIRCLE_LINE,
				this.SPEC_HOURGLASS,
				this.SPEC_oe,
				this.SPEC_OE,
				this.SPEC_EXCLAMATION_INV,
				this.SPEC_QUESTION_INV,
				this.SPEC_POUND,
				this.SPEC_PENNY,
				this.SPEC_PARAGRAPH,
				this.SPEC_COPYRIGHT,
				this.SPEC_CROSS,
				this.SPEC_SEAMINE,
				this.SPEC_PROTECTION_EMPTY,
				this.SPEC_PILL,
				this.SPEC_PROTECTION_FULL,
				this.SPEC_HOUSE,
				this.SPEC_BOMB,
				this.SPEC_CUP,
				this.SPEC_WHINE,
				this.SPEC_CHAMPAINE,
				this.SPEC_SHOT,
				this.SPEC_WHISKEY,
				this.SPEC_COCKTAIL,
				this.SPEC_LONGDRINK,
				this.SPEC_GRAPPA,
				this.SPEC_MARGARITA,
				this.SPEC_MARTINI,
				this.SPEC_BEER,
				this.SPEC_COFFEE,
				this.SPEC_JAR,
				this.SPEC_ARROW_LEFT,
				this.SPEC_ARROW_RIGHT,
				this.SPEC_ARROW_UP,
				this.SPEC_ARROW_DOWN,
				this.SPEC_ARROW_UP_DOWN,
				this.SPEC_DISCETTE,
				this.SPEC_PLAY,
				this.SPEC_REWIND,
				this.SPEC_SKIP_BACK,
				this.SPEC_SKIP_FORWARD,
				this.SPEC_PAUSE,
				this.SPEC_STOP,
				this.SPEC_ENERGYELEMENT_START,
				this.SPEC_ENERGYELEMENT_FULL,
				this.SPEC_ENERGYELEMENT_EMPTY,
				this.SPEC_TRIANGLE_SMALL,
				this.SPEC_FOOTBALL,
				this.SPEC_SCALE,
				this.SPEC_LINE,
				this.SPEC_HANS,
				this.SPEC_PIRATE,
				this.SPEC_LOCK_CLOSED,
				this.SPEC_LOCK_OPEN,
				this.SPEC_GHOST,
				this.SPEC_LIGHTNING,
				this.SPEC_KEY,
				this.SPEC_CROWN,
				this.SPEC_HEART,
				this.SPEC_PLUG,
				this.SPEC_LAPTOP,
				this.SPEC_SMILEY_HAPPY,
				this.SPEC_SMILEY_SAD,
				this.SPEC_SMILEY_ANGRY,
				this.SPEC_CACTUS,
				this.SPEC_MONSTER,
				this.SPEC_EYE,
				this.SPEC_INFINITE,
				this.SPEC_TRIANGLE,
				this.SPEC_CARO,
				this.SPEC_PENIS,
				this.SPEC_SPACE_10PT,
				this.SPEC_SPACE_NEG
			};
		}
	}
}
