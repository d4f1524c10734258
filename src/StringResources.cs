/*
 * Maps each parser message to a localized text and a severity through static read-only properties
 * that hold no state of their own. Every text getter passes a fixed integer id to StringTable.Get
 * on each read, and every severity getter returns a ParseMessage member, so nothing is cached here
 * and results follow whatever those two types yield at call time. Members mostly alternate text
 * then severity in declaration order, but in places two texts or two severities sit side by side.
 * Most severities are ParseMessage.Error; a handful are Info or Warning, and one is a bare
 * integer. The one method, Enclose, wraps caller text between two more table entries.
 */
using System.Windows.Forms;
using MathNet.Numerics.Statistics;

/// <summary>
/// Pairs each parser message text with the severity it is reported at. Members carry the short names
/// their callers use; the comments call the Nth text MessageN and its severity MessageNLevel. Constants
/// is the severity for Message37, and StringLookup is the text whose severity is Message111Level. Code
/// that pairs members by name must allow for both.
/// </summary>
internal class StringResources
{
    /// <summary>
    /// Reads id 37081, the only id in the class outside the 84273 to 98275 span the other getters
    /// use. Its trailing underscore keeps it apart from the separate es property further down,
    /// which reads 97928, so a rename that drops the underscore would collide with that member.
    /// </summary>
    public static string es_
    {
        get
        {
            // There is no backing field: the id is handed to StringTable.Get on every access, so
            // whatever that call does on a miss or on repeated reads decides what callers see
            // here.
            return StringTable.Get(37081);
        }
    }
    /// <summary>
    /// The severity declared straight after es_; like nearly every level here it is
    /// ParseMessage.Error and is recomputed on each read.
    /// </summary>
    public static int b
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// One of the members in the MessageN form, reading id 94001; its level is Message2Level just
    /// below, and the shared stem is what ties the two together, so renaming one without the other
    /// loses that link.
    /// </summary>
    public static string Message2
    {
        get
        {
            return StringTable.Get(94001);
        }
    }
    public static int Message2Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string e
    {
        get
        {
            return StringTable.Get(94057);
        }
    }
    /// <summary>
    /// The first severity in the class that is ParseMessage.Info rather than Error, declared after
    /// the text e, which reads 94057.
    /// </summary>
    public static int f
    {
        get
        {
            return ParseMessage.Info;
        }
    }
    public static string g
    {
        get
        {
            return StringTable.Get(94027);
        }
    }
    /// <summary>
    /// Every severity from h through an returns ParseMessage.Error; the next one to differ is ap.
    /// </summary>
    public static int h
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string i
    {
        get
        {
            return StringTable.Get(93741);
        }
    }
    public static int j
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string k
    {
        get
        {
            return StringTable.Get(93811);
        }
    }
    public static int l
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string m
    {
        get
        {
            return StringTable.Get(93934);
        }
    }
    public static int n
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string o
    {
        get
        {
            return StringTable.Get(93448);
        }
    }
    public static int p
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string q
    {
        get
        {
            return StringTable.Get(93457);
        }
    }
    public static int r
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string s
    {
        get
        {
            return StringTable.Get(93609);
        }
    }
    public static int t
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string u
    {
        get
        {
            return StringTable.Get(93692);
        }
    }
    public static int v
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string w
    {
        get
        {
            return StringTable.Get(93633);
        }
    }
    public static int x
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// The text and severity alternation breaks here: y (93206) and z (93345) come back to back,
    /// followed by aa and ab. Because aa and ab both return ParseMessage.Error, matching y with aa
    /// and z with ab, or the other way round, gives the same level, but moving either one or
    /// changing one level would make the pairing by position matter.
    /// </summary>
    public static string y
    {
        get
        {
            return StringTable.Get(93206);
        }
    }
    public static string z
    {
        get
        {
            return StringTable.Get(93345);
        }
    }
    /// <summary>
    /// First of two adjacent severities that answer the two adjacent texts y and z above.
    /// </summary>
    public static int aa
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static int ab
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ac
    {
        get
        {
            return StringTable.Get(93398);
        }
    }
    public static int ad
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ae
    {
        get
        {
            return StringTable.Get(92957);
        }
    }
    public static int af
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ag
    {
        get
        {
            return StringTable.Get(93052);
        }
    }
    public static int ah
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ai
    {
        get
        {
            return StringTable.Get(93110);
        }
    }
    public static int aj
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ak
    {
        get
        {
            return StringTable.Get(93159);
        }
    }
    public static int al
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string am
    {
        get
        {
            return StringTable.Get(92726);
        }
    }
    public static int an
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ao
    {
        get
        {
            return StringTable.Get(92696);
        }
    }
    /// <summary>
    /// Info, like f; it follows ao, which reads 92696. It is the second of five Info levels in the
    /// class, the others being f, dv, fl and hv.
    /// </summary>
    public static int ap
    {
        get
        {
            return ParseMessage.Info;
        }
    }
    /// <summary>
    /// Message22 reads 92748 and pairs with Message22Level, Error; the two short names around it
    /// resume right after.
    /// </summary>
    public static string Message22
    {
        get
        {
            return StringTable.Get(92748);
        }
    }
    public static int Message22Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// The @ is needed because as is a C# keyword; callers write StringResources.@as, and the @ is
    /// not part of the member's name.
    /// </summary>
    public static string @as
    {
        get
        {
            return StringTable.Get(92858);
        }
    }
    /// <summary>
    /// Every severity from at through bl returns ParseMessage.Error, Message29Level included; bn is
    /// the next to differ.
    /// </summary>
    public static int at
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string au
    {
        get
        {
            return StringTable.Get(92899);
        }
    }
    public static int av
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string aw
    {
        get
        {
            return StringTable.Get(92478);
        }
    }
    public static int ax
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ay
    {
        get
        {
            return StringTable.Get(92522);
        }
    }
    public static int az
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ba
    {
        get
        {
            return StringTable.Get(92578);
        }
    }
    public static int bb
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bc
    {
        get
        {
            return StringTable.Get(92613);
        }
    }
    public static int bd
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Reads id 92222, lower than the 92165 to 92357 run of bg, bi, bk and bm around it only in
    /// part, which shows that ids do not rise or fall steadily with declaration order.
    /// </summary>
    public static string Message29
    {
        get
        {
            return StringTable.Get(92222);
        }
    }
    public static int Message29Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bg
    {
        get
        {
            return StringTable.Get(92165);
        }
    }
    public static int bh
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bi
    {
        get
        {
            return StringTable.Get(92249);
        }
    }
    public static int bj
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bk
    {
        get
        {
            return StringTable.Get(92311);
        }
    }
    public static int bl
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bm
    {
        get
        {
            return StringTable.Get(92357);
        }
    }
    /// <summary>
    /// The first ParseMessage.Warning in the class, declared after bm (92357). Six levels in all
    /// are Warning: bn, cf, Message107Level, Message109Level, Message110Level and ib.
    /// </summary>
    public static int bn
    {
        get
        {
            return ParseMessage.Warning;
        }
    }
    public static string bo
    {
        get
        {
            return StringTable.Get(91948);
        }
    }
    /// <summary>
    /// Every severity from bp through cd returns ParseMessage.Error, including Constants.
    /// </summary>
    public static int bp
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bq
    {
        get
        {
            return StringTable.Get(92000);
        }
    }
    public static int br
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bs
    {
        get
        {
            return StringTable.Get(91984);
        }
    }
    public static int bt
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bu
    {
        get
        {
            return StringTable.Get(92138);
        }
    }
    /// <summary>
    /// Returns ParseMessage.Error and sits where a severity sits, straight after the text bu
    /// (92138); it holds no table of constants and is used by that name as it stands.
    /// </summary>
    public static int Constants
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string bw
    {
        get
        {
            return StringTable.Get(91704);
        }
    }
    public static int bx
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string by
    {
        get
        {
            return StringTable.Get(91760);
        }
    }
    public static int bz
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ca
    {
        get
        {
            return StringTable.Get(91799);
        }
    }
    public static int cb
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cc
    {
        get
        {
            return StringTable.Get(91430);
        }
    }
    public static int cd
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ce
    {
        get
        {
            return StringTable.Get(91504);
        }
    }
    /// <summary>
    /// Warning, the second in the class, declared after ce (91504).
    /// </summary>
    public static int cf
    {
        get
        {
            return ParseMessage.Warning;
        }
    }
    public static string cg
    {
        get
        {
            return StringTable.Get(91522);
        }
    }
    /// <summary>
    /// Every severity from ch through dk returns ParseMessage.Error; dc among them follows three
    /// string-producing members rather than one.
    /// </summary>
    public static int ch
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ci
    {
        get
        {
            return StringTable.Get(91597);
        }
    }
    public static int cj
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ck
    {
        get
        {
            return StringTable.Get(91180);
        }
    }
    public static int cl
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cm
    {
        get
        {
            return StringTable.Get(91309);
        }
    }
    public static int cn
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string co
    {
        get
        {
            return StringTable.Get(91270);
        }
    }
    public static int cp
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cq
    {
        get
        {
            return StringTable.Get(91378);
        }
    }
    public static int cr
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cs
    {
        get
        {
            return StringTable.Get(90924);
        }
    }
    public static int ct
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cu
    {
        get
        {
            return StringTable.Get(90984);
        }
    }
    public static int cv
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cw
    {
        get
        {
            return StringTable.Get(90960);
        }
    }
    public static int cx
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string cy
    {
        get
        {
            return StringTable.Get(91018);
        }
    }
    public static int cz
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// da (91128) and db (91124) are adjacent texts with no severity between them, and Enclose
    /// follows them, so dc is the first severity after three members that produce strings.
    /// </summary>
    public static string da
    {
        get
        {
            return StringTable.Get(91128);
        }
    }
    public static string db
    {
        get
        {
            return StringTable.Get(91124);
        }
    }
    /// <summary>
    /// Builds its result as table entry 91085, then the caller's text unchanged, then entry 91096,
    /// making two StringTable lookups on every call. A null text adds nothing because C# string
    /// concatenation treats null as empty, so Enclose(null) and Enclose(string.Empty) both give
    /// just the two fixed pieces joined. Nothing in the argument is escaped, so text containing
    /// either fixed piece is inserted as is.
    /// </summary>
    public static string Enclose(string text)
    {
        return StringTable.Get(91085) + text + StringTable.Get(91096);
    }
    /// <summary>
    /// Error; with da and db both texts, position alone does not say which of them this level
    /// belongs to.
    /// </summary>
    public static int dc
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string dd
    {
        get
        {
            return StringTable.Get(90634);
        }
    }
    public static int de
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string df
    {
        get
        {
            return StringTable.Get(90739);
        }
    }
    public static int dg
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string dh
    {
        get
        {
            return StringTable.Get(90780);
        }
    }
    public static int di
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string dj
    {
        get
        {
            return StringTable.Get(90858);
        }
    }
    public static int dk
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Message59 reads 90871; its level below is the one severity in the class not taken from
    /// ParseMessage.
    /// </summary>
    public static string Message59
    {
        get
        {
            return StringTable.Get(90871);
        }
    }
    /// <summary>
    /// Returns the literal 4 instead of a ParseMessage member, so a change to ParseMessage's values
    /// does not carry over to it, and a search for uses of ParseMessage.Error, Warning or Info will
    /// not find it.
    /// </summary>
    public static int Message59Level
    {
        get
        {
            return 4;
        }
    }
    public static string dn
    {
        get
        {
            return StringTable.Get(90413);
        }
    }
    /// <summary>
    /// dp, dr and dt return ParseMessage.Error; dv right after is Info.
    /// </summary>
    public static int dp
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string dq
    {
        get
        {
            return StringTable.Get(90473);
        }
    }
    public static int dr
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ds
    {
        get
        {
            return StringTable.Get(90532);
        }
    }
    public static int dt
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string du
    {
        get
        {
            return StringTable.Get(90616);
        }
    }
    /// <summary>
    /// Info, declared after du (90616); the third of the five Info levels.
    /// </summary>
    public static int dv
    {
        get
        {
            return ParseMessage.Info;
        }
    }
    public static string dw
    {
        get
        {
            return StringTable.Get(90150);
        }
    }
    /// <summary>
    /// Every severity from dx through fj returns ParseMessage.Error, covering Message67Level,
    /// Message71Level and Message77Level as well.
    /// </summary>
    public static int dx
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string dy
    {
        get
        {
            return StringTable.Get(90118);
        }
    }
    public static int dz
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ea
    {
        get
        {
            return StringTable.Get(90177);
        }
    }
    public static int eb
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Reads 90259, the last id in the 90000 band; the next text jumps to 98094.
    /// </summary>
    public static string Message67
    {
        get
        {
            return StringTable.Get(90259);
        }
    }
    public static int Message67Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// From here the ids restart near 98000 and fall block by block toward 94445 at ij, so id order
    /// does not follow declaration order and finding a member by its id needs a text search, not a
    /// position.
    /// </summary>
    public static string ee
    {
        get
        {
            return StringTable.Get(98094);
        }
    }
    public static int ef
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string eg
    {
        get
        {
            return StringTable.Get(98061);
        }
    }
    public static int eh
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ei
    {
        get
        {
            return StringTable.Get(98122);
        }
    }
    public static int ej
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Reads 98229; only em just below reads a higher id, 98275, the largest in the class.
    /// </summary>
    public static string Message71
    {
        get
        {
            return StringTable.Get(98229);
        }
    }
    public static int Message71Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string em
    {
        get
        {
            return StringTable.Get(98275);
        }
    }
    public static int en
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string eo
    {
        get
        {
            return StringTable.Get(97827);
        }
    }
    public static int ep
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string eq
    {
        get
        {
            return StringTable.Get(97916);
        }
    }
    public static int er
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Reads 97928; this is a different member from es_ at the top of the class, which reads 37081.
    /// </summary>
    public static string es
    {
        get
        {
            return StringTable.Get(97928);
        }
    }
    public static int et
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string eu
    {
        get
        {
            return StringTable.Get(97985);
        }
    }
    public static int ev
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Message77 reads 97548 and reports Error through Message77Level, like its short-named
    /// neighbours.
    /// </summary>
    public static string Message77
    {
        get
        {
            return StringTable.Get(97548);
        }
    }
    public static int Message77Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ey
    {
        get
        {
            return StringTable.Get(97658);
        }
    }
    public static int ez
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fa
    {
        get
        {
            return StringTable.Get(97722);
        }
    }
    public static int fb
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fc
    {
        get
        {
            return StringTable.Get(97779);
        }
    }
    public static int fd
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fe
    {
        get
        {
            return StringTable.Get(97329);
        }
    }
    public static int ff
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fg
    {
        get
        {
            return StringTable.Get(97404);
        }
    }
    public static int fh
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fi
    {
        get
        {
            return StringTable.Get(97423);
        }
    }
    public static int fj
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fk
    {
        get
        {
            return StringTable.Get(97494);
        }
    }
    /// <summary>
    /// Info, declared after fk (97494); the fourth of the five Info levels.
    /// </summary>
    public static int fl
    {
        get
        {
            return ParseMessage.Info;
        }
    }
    public static string fm
    {
        get
        {
            return StringTable.Get(97053);
        }
    }
    /// <summary>
    /// Every severity from fn through Message106Level returns ParseMessage.Error, a run of twenty
    /// levels that covers Message87 to Message106 and the short names fz, gd, gf and gh among them.
    /// </summary>
    public static int fn
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string fo
    {
        get
        {
            return StringTable.Get(97187);
        }
    }
    public static int fp
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Message87 through Message90 are four consecutive pairs in the MessageN form, reading 97218,
    /// 96781, 96891 and 96905, which again are not in declaration order.
    /// </summary>
    public static string Message87
    {
        get
        {
            return StringTable.Get(97218);
        }
    }
    public static int Message87Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message88
    {
        get
        {
            return StringTable.Get(96781);
        }
    }
    public static int Message88Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message89
    {
        get
        {
            return StringTable.Get(96891);
        }
    }
    public static int Message89Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message90
    {
        get
        {
            return StringTable.Get(96905);
        }
    }
    public static int Message90Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// A short-named pair between Message90 and Message92, reading 97013.
    /// </summary>
    public static string fy
    {
        get
        {
            return StringTable.Get(97013);
        }
    }
    public static int fz
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Reads 96565; gc, ge and gg after it return to short names before Message96.
    /// </summary>
    public static string Message92
    {
        get
        {
            return StringTable.Get(96565);
        }
    }
    public static int Message92Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string gc
    {
        get
        {
            return StringTable.Get(96583);
        }
    }
    public static int gd
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ge
    {
        get
        {
            return StringTable.Get(96646);
        }
    }
    public static int gf
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string gg
    {
        get
        {
            return StringTable.Get(96755);
        }
    }
    public static int gh
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// From Message96 to Message110 every text and level uses the MessageN form, fifteen pairs with
    /// no short names between them.
    /// </summary>
    public static string Message96
    {
        get
        {
            return StringTable.Get(96364);
        }
    }
    public static int Message96Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message97
    {
        get
        {
            return StringTable.Get(96345);
        }
    }
    public static int Message97Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message98
    {
        get
        {
            return StringTable.Get(96508);
        }
    }
    public static int Message98Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message99
    {
        get
        {
            return StringTable.Get(96050);
        }
    }
    public static int Message99Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message100
    {
        get
        {
            return StringTable.Get(96080);
        }
    }
    public static int Message100Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message101
    {
        get
        {
            return StringTable.Get(96248);
        }
    }
    public static int Message101Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message102
    {
        get
        {
            return StringTable.Get(95762);
        }
    }
    public static int Message102Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message103
    {
        get
        {
            return StringTable.Get(95922);
        }
    }
    public static int Message103Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message104
    {
        get
        {
            return StringTable.Get(95954);
        }
    }
    public static int Message104Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message105
    {
        get
        {
            return StringTable.Get(95560);
        }
    }
    public static int Message105Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message106
    {
        get
        {
            return StringTable.Get(95718);
        }
    }
    public static int Message106Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Reads 95291; its level below is the first Warning in the MessageN run.
    /// </summary>
    public static string Message107
    {
        get
        {
            return StringTable.Get(95291);
        }
    }
    /// <summary>
    /// Warning; Message108Level next is Error, and Message109Level and Message110Level return to
    /// Warning, so within 107 to 110 only 108 reports Error.
    /// </summary>
    public static int Message107Level
    {
        get
        {
            return ParseMessage.Warning;
        }
    }
    public static string Message108
    {
        get
        {
            return StringTable.Get(95323);
        }
    }
    public static int Message108Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message109
    {
        get
        {
            return StringTable.Get(95487);
        }
    }
    /// <summary>
    /// Warning, the first of two Warning levels back to back with Message110Level.
    /// </summary>
    public static int Message109Level
    {
        get
        {
            return ParseMessage.Warning;
        }
    }
    public static string Message110
    {
        get
        {
            return StringTable.Get(94976);
        }
    }
    public static int Message110Level
    {
        get
        {
            return ParseMessage.Warning;
        }
    }
    /// <summary>
    /// Short names resume after Message110; hn, hp, hr and ht all return ParseMessage.Error.
    /// </summary>
    public static string hm
    {
        get
        {
            return StringTable.Get(95161);
        }
    }
    public static int hn
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ho
    {
        get
        {
            return StringTable.Get(95222);
        }
    }
    public static int hp
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string hq
    {
        get
        {
            return StringTable.Get(94768);
        }
    }
    public static int hr
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string hs
    {
        get
        {
            return StringTable.Get(94793);
        }
    }
    public static int ht
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string hu
    {
        get
        {
            return StringTable.Get(94863);
        }
    }
    /// <summary>
    /// Info, declared after hu (94863); the last of the five Info levels.
    /// </summary>
    public static int hv
    {
        get
        {
            return ParseMessage.Info;
        }
    }
    public static string hw
    {
        get
        {
            return StringTable.Get(94966);
        }
    }
    /// <summary>
    /// hx and hz return ParseMessage.Error; ib after them is Warning.
    /// </summary>
    public static int hx
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string hy
    {
        get
        {
            return StringTable.Get(94469);
        }
    }
    public static int hz
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ia
    {
        get
        {
            return StringTable.Get(94623);
        }
    }
    /// <summary>
    /// Warning, declared after ia (94623); the sixth and last Warning level in the class.
    /// </summary>
    public static int ib
    {
        get
        {
            return ParseMessage.Warning;
        }
    }
    public static string ic
    {
        get
        {
            return StringTable.Get(94659);
        }
    }
    /// <summary>
    /// Every severity from id through ju, the last member, returns ParseMessage.Error, twenty-two
    /// levels in all.
    /// </summary>
    public static int id
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ie
    {
        get
        {
            return StringTable.Get(94242);
        }
    }
    public static int ig
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ih
    {
        get
        {
            return StringTable.Get(94284);
        }
    }
    public static int ii
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ij
    {
        get
        {
            return StringTable.Get(94445);
        }
    }
    public static int ik
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// From il the ids drop into the 84000 to 86000 band and keep falling block by block down to
    /// 84273 at jt.
    /// </summary>
    public static string il
    {
        get
        {
            return StringTable.Get(85794);
        }
    }
    public static int im
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string @in
    {
        get
        {
            return StringTable.Get(85826);
        }
    }
    public static int io
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ip
    {
        get
        {
            return StringTable.Get(86012);
        }
    }
    public static int iq
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ir
    {
        get
        {
            return StringTable.Get(85516);
        }
    }
    /// <summary>
    /// This escaped keyword member is a severity, not a text, returning ParseMessage.Error for the
    /// text ir (85516).
    /// </summary>
    public static int @is
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string it
    {
        get
        {
            return StringTable.Get(85678);
        }
    }
    public static int iu
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string iv
    {
        get
        {
            return StringTable.Get(85751);
        }
    }
    public static int iw
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string ix
    {
        get
        {
            return StringTable.Get(85248);
        }
    }
    public static int iy
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string iz
    {
        get
        {
            return StringTable.Get(85417);
        }
    }
    public static int ja
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jb
    {
        get
        {
            return StringTable.Get(85461);
        }
    }
    public static int jc
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// jd (85112) and jf (85124) read ids only twelve apart, yet each has its own severity getter.
    /// </summary>
    public static string jd
    {
        get
        {
            return StringTable.Get(85112);
        }
    }
    public static int je
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jf
    {
        get
        {
            return StringTable.Get(85124);
        }
    }
    public static int jg
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jh
    {
        get
        {
            return StringTable.Get(84784);
        }
    }
    public static int ji
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jj
    {
        get
        {
            return StringTable.Get(84820);
        }
    }
    public static int jk
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jl
    {
        get
        {
            return StringTable.Get(84955);
        }
    }
    public static int jm
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jn
    {
        get
        {
            return StringTable.Get(84508);
        }
    }
    public static int jo
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jp
    {
        get
        {
            return StringTable.Get(84556);
        }
    }
    public static int jq
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string jr
    {
        get
        {
            return StringTable.Get(84728);
        }
    }
    public static int js
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// The last text in the class, reading 84273, the lowest id in the 84000 band; ju after it is
    /// the last severity and returns ParseMessage.Error.
    /// </summary>
    public static string jt
    {
        get
        {
            return StringTable.Get(84273);
        }
    }
    public static int ju
    {
        get
        {
            return ParseMessage.Error;
        }
    }
}
