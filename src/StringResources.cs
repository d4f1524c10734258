using System.Windows.Forms;
using MathNet.Numerics.Statistics;

/// <summary>
/// Pairs each parser message text with the severity it is reported at. Most texts are MessageN and
/// their severity is MessageNLevel. Two members break that naming: Constants is the severity for
/// Message37, and StringLookup is the text whose severity is Message111Level. Code that pairs
/// members by name must allow for both.
/// </summary>
internal class StringResources
{
    /// <summary>
    /// Every text getter looks its string up in StringTable each time it is read; nothing is cached
    /// here. The number passed is a key into that table, not a message number. Keys are not in the
    /// same order as the messages, so renumbering a message must keep its key.
    /// </summary>
    public static string Message1
    {
        get
        {
            return StringTable.Get(37081);
        }
    }
    /// <summary>
    /// Most severities are ParseMessage.Error, so a parse problem blocks by default. The few Info
    /// and Warning entries are the exceptions a caller can report without failing.
    /// </summary>
    public static int Message1Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message3
    {
        get
        {
            return StringTable.Get(94057);
        }
    }
    public static int Message3Level
    {
        get
        {
            // Message3 is reported as Info, not Error.
            return ParseMessage.Info;
        }
    }
    public static string Message4
    {
        get
        {
            return StringTable.Get(94027);
        }
    }
    public static int Message4Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message5
    {
        get
        {
            return StringTable.Get(93741);
        }
    }
    public static int Message5Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message6
    {
        get
        {
            return StringTable.Get(93811);
        }
    }
    public static int Message6Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message7
    {
        get
        {
            return StringTable.Get(93934);
        }
    }
    public static int Message7Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message8
    {
        get
        {
            return StringTable.Get(93448);
        }
    }
    public static int Message8Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message9
    {
        get
        {
            return StringTable.Get(93457);
        }
    }
    public static int Message9Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message10
    {
        get
        {
            return StringTable.Get(93609);
        }
    }
    public static int Message10Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message11
    {
        get
        {
            return StringTable.Get(93692);
        }
    }
    public static int Message11Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message12
    {
        get
        {
            return StringTable.Get(93633);
        }
    }
    public static int Message12Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Message13 and Message14 are declared before their two Level properties. They pair by name
    /// only, not by position in the file.
    /// </summary>
    public static string Message13
    {
        get
        {
            return StringTable.Get(93206);
        }
    }
    public static string Message14
    {
        get
        {
            return StringTable.Get(93345);
        }
    }
    public static int Message13Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static int Message14Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message15
    {
        get
        {
            return StringTable.Get(93398);
        }
    }
    public static int Message15Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message16
    {
        get
        {
            return StringTable.Get(92957);
        }
    }
    public static int Message16Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message17
    {
        get
        {
            return StringTable.Get(93052);
        }
    }
    public static int Message17Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message18
    {
        get
        {
            return StringTable.Get(93110);
        }
    }
    public static int Message18Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message19
    {
        get
        {
            return StringTable.Get(93159);
        }
    }
    public static int Message19Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message20
    {
        get
        {
            return StringTable.Get(92726);
        }
    }
    public static int Message20Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message21
    {
        get
        {
            return StringTable.Get(92696);
        }
    }
    public static int Message21Level
    {
        get
        {
            // Message21 is reported as Info.
            return ParseMessage.Info;
        }
    }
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
    public static string Message23
    {
        get
        {
            return StringTable.Get(92858);
        }
    }
    public static int Message23Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message24
    {
        get
        {
            return StringTable.Get(92899);
        }
    }
    public static int Message24Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message25
    {
        get
        {
            return StringTable.Get(92478);
        }
    }
    public static int Message25Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message26
    {
        get
        {
            return StringTable.Get(92522);
        }
    }
    public static int Message26Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message27
    {
        get
        {
            return StringTable.Get(92578);
        }
    }
    public static int Message27Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message28
    {
        get
        {
            return StringTable.Get(92613);
        }
    }
    public static int Message28Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message30
    {
        get
        {
            return StringTable.Get(92165);
        }
    }
    public static int Message30Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message31
    {
        get
        {
            return StringTable.Get(92249);
        }
    }
    public static int Message31Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message32
    {
        get
        {
            return StringTable.Get(92311);
        }
    }
    public static int Message32Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message33
    {
        get
        {
            return StringTable.Get(92357);
        }
    }
    public static int Message33Level
    {
        get
        {
            // Message33 is reported as Warning, one of the few non-error levels in this class.
            return ParseMessage.Warning;
        }
    }
    public static string Message34
    {
        get
        {
            return StringTable.Get(91948);
        }
    }
    public static int Message34Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message35
    {
        get
        {
            return StringTable.Get(92000);
        }
    }
    public static int Message35Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message36
    {
        get
        {
            return StringTable.Get(91984);
        }
    }
    public static int Message36Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message37
    {
        get
        {
            return StringTable.Get(92138);
        }
    }
    /// <summary>
    /// This is the severity for Message37, even though its name does not follow the MessageNLevel
    /// pattern. Renaming it changes every caller that reads Message37's level.
    /// </summary>
    public static int Constants
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message38
    {
        get
        {
            return StringTable.Get(91704);
        }
    }
    public static int Message38Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message39
    {
        get
        {
            return StringTable.Get(91760);
        }
    }
    public static int Message39Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message40
    {
        get
        {
            return StringTable.Get(91799);
        }
    }
    public static int Message40Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message41
    {
        get
        {
            return StringTable.Get(91430);
        }
    }
    public static int Message41Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message42
    {
        get
        {
            return StringTable.Get(91504);
        }
    }
    public static int Message42Level
    {
        get
        {
            // Message42 is reported as Warning.
            return ParseMessage.Warning;
        }
    }
    public static string Message43
    {
        get
        {
            return StringTable.Get(91522);
        }
    }
    public static int Message43Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message44
    {
        get
        {
            return StringTable.Get(91597);
        }
    }
    public static int Message44Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message45
    {
        get
        {
            return StringTable.Get(91180);
        }
    }
    public static int Message45Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message46
    {
        get
        {
            return StringTable.Get(91309);
        }
    }
    public static int Message46Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message47
    {
        get
        {
            return StringTable.Get(91270);
        }
    }
    public static int Message47Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message48
    {
        get
        {
            return StringTable.Get(91378);
        }
    }
    public static int Message48Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message49
    {
        get
        {
            return StringTable.Get(90924);
        }
    }
    public static int Message49Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message50
    {
        get
        {
            return StringTable.Get(90984);
        }
    }
    public static int Message50Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message51
    {
        get
        {
            return StringTable.Get(90960);
        }
    }
    public static int Message51Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message52
    {
        get
        {
            return StringTable.Get(91018);
        }
    }
    public static int Message52Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    /// <summary>
    /// Message53 and Message54 are declared before Enclose, and Message53Level comes after it.
    /// Message54 has no Level property here, so it has no severity of its own in this class.
    /// </summary>
    public static string Message53
    {
        get
        {
            return StringTable.Get(91128);
        }
    }
    public static string Message54
    {
        get
        {
            return StringTable.Get(91124);
        }
    }
    /// <summary>
    /// Wraps text between two fixed strings from StringTable: key 91085 goes before the text and
    /// 91096 after. If text is null, C# string concatenation treats it as empty, so the result is
    /// just the two wrappers.
    /// </summary>
    public static string Enclose(string text)
    {
        return StringTable.Get(91085) + text + StringTable.Get(91096);
    }
    public static int Message53Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message55
    {
        get
        {
            return StringTable.Get(90634);
        }
    }
    public static int Message55Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message56
    {
        get
        {
            return StringTable.Get(90739);
        }
    }
    public static int Message56Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message57
    {
        get
        {
            return StringTable.Get(90780);
        }
    }
    public static int Message57Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message58
    {
        get
        {
            return StringTable.Get(90858);
        }
    }
    public static int Message58Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message59
    {
        get
        {
            return StringTable.Get(90871);
        }
    }
    /// <summary>
    /// This returns the literal 4 instead of one of the ParseMessage constants. It therefore keeps
    /// that value even if the ParseMessage constants are changed.
    /// </summary>
    public static int Message59Level
    {
        get
        {
            return 4;
        }
    }
    public static string Message60
    {
        get
        {
            return StringTable.Get(90413);
        }
    }
    public static int Message60Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message61
    {
        get
        {
            return StringTable.Get(90473);
        }
    }
    public static int Message61Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message62
    {
        get
        {
            return StringTable.Get(90532);
        }
    }
    public static int Message62Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message63
    {
        get
        {
            return StringTable.Get(90616);
        }
    }
    public static int Message63Level
    {
        get
        {
            // Message63 is reported as Info.
            return ParseMessage.Info;
        }
    }
    public static string Message64
    {
        get
        {
            return StringTable.Get(90150);
        }
    }
    public static int Message64Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message65
    {
        get
        {
            return StringTable.Get(90118);
        }
    }
    public static int Message65Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message66
    {
        get
        {
            return StringTable.Get(90177);
        }
    }
    public static int Message66Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message68
    {
        get
        {
            return StringTable.Get(98094);
        }
    }
    public static int Message68Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message69
    {
        get
        {
            return StringTable.Get(98061);
        }
    }
    public static int Message69Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message70
    {
        get
        {
            return StringTable.Get(98122);
        }
    }
    public static int Message70Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message72
    {
        get
        {
            return StringTable.Get(98275);
        }
    }
    public static int Message72Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message73
    {
        get
        {
            return StringTable.Get(97827);
        }
    }
    public static int Message73Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message74
    {
        get
        {
            return StringTable.Get(97916);
        }
    }
    public static int Message74Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message75
    {
        get
        {
            return StringTable.Get(97928);
        }
    }
    public static int Message75Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message76
    {
        get
        {
            return StringTable.Get(97985);
        }
    }
    public static int Message76Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message78
    {
        get
        {
            return StringTable.Get(97658);
        }
    }
    public static int Message78Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message79
    {
        get
        {
            return StringTable.Get(97722);
        }
    }
    public static int Message79Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message80
    {
        get
        {
            return StringTable.Get(97779);
        }
    }
    public static int Message80Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message81
    {
        get
        {
            return StringTable.Get(97329);
        }
    }
    public static int Message81Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message82
    {
        get
        {
            return StringTable.Get(97404);
        }
    }
    public static int Message82Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message83
    {
        get
        {
            return StringTable.Get(97423);
        }
    }
    public static int Message83Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message84
    {
        get
        {
            return StringTable.Get(97494);
        }
    }
    public static int Message84Level
    {
        get
        {
            // Message84 is reported as Info.
            return ParseMessage.Info;
        }
    }
    public static string Message85
    {
        get
        {
            return StringTable.Get(97053);
        }
    }
    public static int Message85Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message86
    {
        get
        {
            return StringTable.Get(97187);
        }
    }
    public static int Message86Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message91
    {
        get
        {
            return StringTable.Get(97013);
        }
    }
    public static int Message91Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message93
    {
        get
        {
            return StringTable.Get(96583);
        }
    }
    public static int Message93Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message94
    {
        get
        {
            return StringTable.Get(96646);
        }
    }
    public static int Message94Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message95
    {
        get
        {
            return StringTable.Get(96755);
        }
    }
    public static int Message95Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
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
    public static string Message107
    {
        get
        {
            return StringTable.Get(95291);
        }
    }
    public static int Message107Level
    {
        get
        {
            // Message107, Message109 and Message110 are all reported as Warning.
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
    /// This is the text paired with Message111Level, despite its name. There is no member called
    /// Message111.
    /// </summary>
    public static string StringLookup
    {
        get
        {
            return StringTable.Get(95161);
        }
    }
    public static int Message111Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message112
    {
        get
        {
            return StringTable.Get(95222);
        }
    }
    public static int Message112Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message113
    {
        get
        {
            return StringTable.Get(94768);
        }
    }
    public static int Message113Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message114
    {
        get
        {
            return StringTable.Get(94793);
        }
    }
    public static int Message114Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message115
    {
        get
        {
            return StringTable.Get(94863);
        }
    }
    public static int Message115Level
    {
        get
        {
            // Message115 is reported as Info.
            return ParseMessage.Info;
        }
    }
    public static string Message116
    {
        get
        {
            return StringTable.Get(94966);
        }
    }
    public static int Message116Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message117
    {
        get
        {
            return StringTable.Get(94469);
        }
    }
    public static int Message117Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message118
    {
        get
        {
            return StringTable.Get(94623);
        }
    }
    public static int Message118Level
    {
        get
        {
            // Message118 is reported as Warning.
            return ParseMessage.Warning;
        }
    }
    public static string Message119
    {
        get
        {
            return StringTable.Get(94659);
        }
    }
    public static int Message119Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message120
    {
        get
        {
            return StringTable.Get(94242);
        }
    }
    public static int Message120Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message121
    {
        get
        {
            return StringTable.Get(94284);
        }
    }
    public static int Message121Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message122
    {
        get
        {
            return StringTable.Get(94445);
        }
    }
    public static int Message122Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message123
    {
        get
        {
            // From here on, the keys come from a lower range of the table than the earlier
            // messages. The key order still does not follow the message order.
            return StringTable.Get(85794);
        }
    }
    public static int Message123Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message124
    {
        get
        {
            return StringTable.Get(85826);
        }
    }
    public static int Message124Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message125
    {
        get
        {
            return StringTable.Get(86012);
        }
    }
    public static int Message125Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message126
    {
        get
        {
            return StringTable.Get(85516);
        }
    }
    public static int Message126Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message127
    {
        get
        {
            return StringTable.Get(85678);
        }
    }
    public static int Message127Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message128
    {
        get
        {
            return StringTable.Get(85751);
        }
    }
    public static int Message128Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message129
    {
        get
        {
            return StringTable.Get(85248);
        }
    }
    public static int Message129Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message130
    {
        get
        {
            return StringTable.Get(85417);
        }
    }
    public static int Message130Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message131
    {
        get
        {
            return StringTable.Get(85461);
        }
    }
    public static int Message131Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message132
    {
        get
        {
            return StringTable.Get(85112);
        }
    }
    public static int Message132Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message133
    {
        get
        {
            return StringTable.Get(85124);
        }
    }
    public static int Message133Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message134
    {
        get
        {
            return StringTable.Get(84784);
        }
    }
    public static int Message134Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message135
    {
        get
        {
            return StringTable.Get(84820);
        }
    }
    public static int Message135Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message136
    {
        get
        {
            return StringTable.Get(84955);
        }
    }
    public static int Message136Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message137
    {
        get
        {
            return StringTable.Get(84508);
        }
    }
    public static int Message137Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message138
    {
        get
        {
            return StringTable.Get(84556);
        }
    }
    public static int Message138Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message139
    {
        get
        {
            return StringTable.Get(84728);
        }
    }
    public static int Message139Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
    public static string Message140
    {
        get
        {
            return StringTable.Get(84273);
        }
    }
    public static int Message140Level
    {
        get
        {
            return ParseMessage.Error;
        }
    }
}
