/*
 * Holds one parsed condition entry as numeric codes: a kind (o), an error kind, a moment kind, a
 * rank, a weight, a label, a reference, a parameter, a z value and a flag. Method c fills these
 * from text. It takes an optional weight before '*', pulls the bracketed body out with
 * ParsedToken, then matches each comma-separated keyword against StringTable entries. The three
 * Check*Unique helpers reject two different keywords from one group, and a final step remaps the
 * kind when IsFlagged is set. Method g, the two Get*Label methods and properties v, w and x turn
 * the codes back into text, while a, b and h preset fixed code combinations.
 */
using System;
using System.Collections.Generic;

public class Condition
{
  #region Properties
  /// <summary>
  /// Backed by label. c sets it from the text outside the brackets, and g shows it in brackets when
  /// non-empty.
  /// </summary>
  public string n
  {
    get { return label; }
    protected set { label = value; }
  }
  /// <summary>
  /// Kind code. c sets 1–4 and 7–12 from keywords, and 14–20 only through the IsFlagged remap at
  /// the end of c. ReportOptions scans this value.
  /// </summary>
  public int o
  {
    get { return kind; }
    protected set { kind = value; }
  }
  /// <summary>
  /// Set only inside this class, by c, from the bracketed text of a reference keyword. It defaults
  /// to "".
  /// </summary>
  public string p
  {
    get { return reference; }
    private set { reference = value; }
  }
  /// <summary>
  /// Error kind code. c sets 1, 2, 3, 4, 7, 8 or 9, b sets 6, and GetErrorLabel and w map it back
  /// to text.
  /// </summary>
  public int Error
  {
    get { return errorKind; }
    protected set { errorKind = value; }
  }
  public int Moment
  {
    get { return momentKind; }
    protected set { momentKind = value; }
  }
  /// <summary>
  /// Set together with Error by c: 1 or 2 for most error keywords and 8 for the error-8 keyword.
  /// </summary>
  public int Rank
  {
    get { return rank; }
    protected set { rank = value; }
  }
  public bool IsNegated
  {
    get { return isNegated; }
    set { isNegated = value; }
  }
  /// <summary>
  /// Comes from the number before '*' in c and defaults to 1. g appends it only when it differs
  /// from exactly 1.
  /// </summary>
  public double Weight
  {
    get { return weight; }
    protected set { weight = value; }
  }
  /// <summary>
  /// Defaults to 1.96. c overwrites it only when the error-3 keyword carries a bracketed number
  /// that parses.
  /// </summary>
  public double ZScoreValue
  {
    get 
    {
      return zScoreValue;

    }
    set { zScoreValue = value; }
  }
  public string t
  {
    get { return errorParameter; }
    set { errorParameter = value; }
  }

  /// <summary>
  /// Set by the two mode keywords in c. When true at the end of c it drives the kind remap, and
  /// ReportOptions reads it for AnyTotalsShown and ForceUpdate.
  /// </summary>
  public bool IsFlagged
  {
      get { return isFlagged; }
      set { isFlagged = value; }
  }
  #endregion

  /// <summary>
  /// All starting state comes from the field initializers: kind 1, error 1, moment 6, rank 1,
  /// weight 1 and z value 1.96.
  /// </summary>
  public Condition()
  {

  }

  /// <summary>
  /// Resets kind, error and moment to the same values as the field defaults. Rank, label, weight
  /// and flags are left unchanged.
  /// </summary>
  public void a()
  {
    this.o = 1;
    this.Error = 1;
    Moment = 6;
  }

  /// <summary>
  /// Clears the label and sets error kind 6. GetErrorLabel returns StringTable.a(23423) for 6, so g
  /// replaces its whole result with that label, unless the model description is
  /// StringTable.a(28863).
  /// </summary>
  public void b()
  {
    this.n = "";
    this.o = 1;
    Error = 6;
  }

  /// <summary>
  /// Parses one condition text into this instance. Every failure first adds an error ParseMessage
  /// to messages and then throws ParseException, so the list holds the reason for the throw. Fields
  /// assigned before a throw keep their new values, and nothing is reset at the start, so repeated
  /// calls layer onto earlier state. text, options (when a number is parsed) and messages must be
  /// non-null.
  /// </summary>
  public void c(string text,ReportOptions options,List<ParseMessage> messages)
  {
    #region variables
    string body = "";
    // Each '*' adds a part. "body" gives 1 part (weight stays 1), "2.5*body" gives weight 2.5, and
    // "1*2*x" gives 3 parts, which goes to the error branch.
    string[] parts = text.Split(new Char[] { '*' });
    ParsedToken token;
    int result;
    Dictionary<string, int> kindKeys;
    Dictionary<string, int> errorKeys;
    Dictionary<string, int> momentKeys;
    #endregion

    if (parts.Length == 1)
    {
      body = text;
    }
    else if (parts.Length == 2)
    {
      string weightText = parts[0].Trim();
      body = parts[1].Trim();
      try
      {
        // Converted with options.NumberFormat, like the value-type parse below.
        this.Weight = System.Convert.ToDouble(weightText, options.NumberFormat);
      }
      catch (FormatException)
      {
        messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(24269) + text + StringTable.a(26256)));
        throw new ParseException(StringTable.a(24269) + text + StringTable.a(26256));
      }
      catch (OverflowException)
      {
        messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(24269) + text + StringTable.a(26256)));
        throw new ParseException(StringTable.a(24269) + text + StringTable.a(26256));
      } 
    }
    else
    {
      messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(23866) + text + StringTable.a(26256)));
      throw new ParseException(StringTable.a(23866) + text + StringTable.a(26256));
    }
    // FindOutermost must return 1. Then the body becomes the bracketed Inner text, and non-blank
    // Outside text becomes the label, or the previous label is kept. Result 7 and every other
    // result each raise their own message.
    token = new ParsedToken(body.Trim(), StringTable.a(23905), StringTable.a(24609));
    result = token.FindOutermost();
    if (result == 1)
    {
      body = token.Inner;
      if (token.Outside.Trim() != "")
      {
        this.n = token.Outside.Trim();
      }
    }
    else if (result == 7)
    {
      messages.Add(new ParseMessage(ParseMessage.Error,StringTable.a(23935) + text + StringTable.a(26256)));
      throw new ParseException(StringTable.a(23935) + text + StringTable.a(26256));
    }
    else
    {
      messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(23982) + text + StringTable.a(26256)));
      throw new ParseException(StringTable.a(23982) + text + StringTable.a(26256));
    }
    // Items are trimmed one by one. A trailing comma yields an empty item, which reaches the
    // unknown-keyword error unless it matches a keyword.
    string[] items = body.Split(new Char[] { ',' });

    // One set per keyword group. The same keyword repeated is accepted because the set keeps one
    // key, but two different keywords in one group make Count reach 2 and throw.
    kindKeys = new Dictionary<string, int>();
    errorKeys = new Dictionary<string, int>();
    momentKeys = new Dictionary<string, int>();
    foreach (string item in items)
    {
      string entry = item.Trim();
      // The first matching branch wins, so the order of these tests decides which code an entry
      // gets.
      if (entry == StringTable.a(23963))
      {
        this.o = 1;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry.StartsWith(StringTable.a(23959)) || entry.StartsWith(StringTable.a(23956)))
      {
        // An entry starting with StringTable.a(23959) gets kind 3 even if it also starts with
        // StringTable.a(23956).
        if (entry.StartsWith(StringTable.a(23959)))
        {
          o = 3;
        }
        else
        {
          this.o = 2;
        }
        // The key is the whole entry including its brackets, so the same prefix with two different
        // bracket contents counts as two kind keywords and fails.
        CheckKindUnique(kindKeys, entry, messages);
        ParsedToken referenceToken = new ParsedToken(entry);
        // FindFirst must return 1. Any other result is reported with StringResources.fi.
        if (referenceToken.FindFirst() == 1)
        {
          this.p = referenceToken.Inner.Trim();
        }
        else
        {
          messages.Add(new ParseMessage(StringResources.fj, StringResources.fi));
          throw new ParseException(StringResources.fi);
        }
      }
      else if (entry == StringTable.a(24047))
      {
        this.o = 7;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24044))
      {
        this.o = 8;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24041))
      {
        this.o = 9;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24036))
      {
        this.o = 10;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24060))
      {
        this.o = 11;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24052))
      {
        this.o = 12;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24010))
      {
        this.o = 4;
        CheckKindUnique(kindKeys, entry, messages);
      }
      else if (entry == StringTable.a(24006))
      {
        // The six keywords from here on come in pairs: each pair sets the same Error, with Rank 1
        // or 2.
        Error = 1;
        this.Rank = 1;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(24004))
      {
        Error = 1;
        this.Rank = 2;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(24001))
      {
        Error = 2;
        this.Rank = 1;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(24031))
      {
        Error = 2;
        this.Rank = 2;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(24028))
      {
        Error = 4;
        this.Rank = 1;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(24026))
      {
        Error = 4;
        Rank = 2;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry.StartsWith(StringTable.a(24023)))
      {
        Error = 7;
        this.Rank = 1;
        // Keyword with a parameter. Its argument is stored in t, and Describe shows
        // that instead of the label.
        ParsedToken parameterToken = new ParsedToken(entry);
        // The parameter is checked before uniqueness, so a malformed parameter fails with its own
        // message before any duplicate check.
        if (parameterToken.FindOutermost() == 1)
        {
          this.t = parameterToken.Inner.Trim();
        }
        else
        {
          string message = StringTable.a(24019) + text + StringTable.a(26256);
          messages.Add(new ParseMessage(ParseMessage.Error, message));
          throw new ParseException(message);
        }
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(23658))
      {
        Error = 8;
        Rank = 8;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry.StartsWith(StringTable.a(23653)))
      {
        Error = 3;
        // Rank is 2 when the entry also starts with StringTable.a(23651), otherwise 1.
        if (entry.StartsWith(StringTable.a(23651)))
        {
          Rank = 2;
        }
        else
        {
          Rank = 1;
        }
        CheckErrorUnique(errorKeys, entry, messages);
        ParsedToken valueToken = new ParsedToken(entry);
        // Result 1 parses the bracketed number into zScoreValue. Results 4 and 5 throw. Results 6
        // and 7 only add a message and parsing goes on, and any other result adds nothing; in both
        // cases zScoreValue keeps its previous value, 1.96 by default.
        int valueResult = valueToken.FindFirst();
        if (valueResult == 1)
        {
          try
          {
              zScoreValue = System.Convert.ToDouble(valueToken.Inner, options.NumberFormat);
          }
          catch (System.FormatException)
          {
            messages.Add(new ParseMessage(StringResources.fh, StringResources.fg));
            throw new ParseException(StringResources.fg);
          }
          catch (System.OverflowException)
          {
            messages.Add(new ParseMessage(StringResources.fh, StringResources.fg));
            throw new ParseException(StringResources.fg);
          }
        }
        else if (valueResult == 4)
        {
          messages.Add(new ParseMessage(StringResources.fj, StringResources.fi));
          throw new ParseException(StringResources.fi);
        }
        else if (valueResult == 5)
        {
          messages.Add(new ParseMessage(StringResources.fj, StringResources.fi));
          throw new ParseException(StringResources.fi);
        }
        else if (valueResult == 6 || valueResult == 7)
        {
          messages.Add(new ParseMessage(StringResources.fl, StringResources.fk));
        }
      }
      else if (entry == StringTable.a(23648))
      {
        Error = 9;
        Rank = 1;
        CheckErrorUnique(errorKeys, entry, messages);
      }
      else if (entry == StringTable.a(23670))
      {
        Moment = 6;
        CheckMomentUnique(momentKeys, entry, messages);
      }
      else if (entry == StringTable.a(23664))
      {
        Moment = 1;
        CheckMomentUnique(momentKeys, entry, messages);
      }
      else if (entry == StringTable.a(23627))
      {
        Moment = 2;
        CheckMomentUnique(momentKeys, entry, messages);
      }
      else if (entry == StringTable.a(23620))
      {
        Moment = 3;
        CheckMomentUnique(momentKeys, entry, messages);
      }
      else if (entry == StringTable.a(23616))
      {
        Moment = 4;
        CheckMomentUnique(momentKeys, entry, messages);
      }
      else if (entry == StringTable.a(23644))
      {
        Moment = 5;
        CheckMomentUnique(momentKeys, entry, messages);
      }
      else if (entry == StringTable.a(23640))
      {
        // The two mode keywords exclude each other through firstModeSet and secondModeSet. These
        // fields are never cleared, so the exclusion also holds across later calls to c on the
        // same instance.
        if (secondModeSet)
        {
          string message = StringTable.a(23636);
          messages.Add(new ParseMessage(ParseMessage.Error, message));
          throw new ParseException(message);
        }
        else
        {
          this.IsFlagged = true;
          firstModeSet = true;
        }
      }
      else if (entry == StringTable.a(23781))
      {
        // If the first mode was not seen, this branch ends with IsFlagged false and secondModeSet
        // true.
        this.IsFlagged = true;
        if (firstModeSet)
        {
          string message = StringTable.a(23636);
          messages.Add(new ParseMessage(ParseMessage.Error, message));
          throw new ParseException(message);
        }
        else
        {
          this.IsFlagged = false;
          secondModeSet = true;
        }
      }
      else
      {
        string message = StringTable.a(23777) + entry + StringTable.a(26256);
        messages.Add(new ParseMessage(ParseMessage.Error, message));
        throw new ParseException(message);
      }
    }

    // Only kinds 1 and 7–12 are remapped, as 1→14 and 7→15 up to 12→20; for example kind 9 becomes
    // 17. Kinds 2, 3 and 4 keep their value.
    if (this.IsFlagged)
    {
      if (this.o == 1)
      {
        this.o = 14;
      }
      else if (this.o == 7)
      {
        this.o = 15;
      }
      else if (this.o == 8)
      {
        this.o = 16;
      }
      else if (this.o == 9)
      {
        this.o = 17;
      }
      else if (this.o == 10)
      {
        this.o = 18;
      }
      else if (this.o == 11)
      {
        this.o = 19;
      }
      else if (this.o == 12)
      {
        this.o = 20;
      }
    }
  }

  /// <summary>
  /// Adds the key once and fails as soon as the group holds more than one distinct key. Each of the
  /// three helpers reports its own message.
  /// </summary>
  protected void CheckKindUnique(Dictionary<string, int> keys,string key,List<ParseMessage> messages)
  {
    if (!keys.ContainsKey(key))
    {
      keys.Add(key, 0);
    }
    if (keys.Count > 1)
    {
      messages.Add(new ParseMessage(ParseMessage.Error, StringTable.a(23335)));
      throw new ParseException(StringTable.a(23335));
    }
  }

  protected void CheckErrorUnique(Dictionary<string, int> keys, string key, List<ParseMessage> messages)
  {
    if (!keys.ContainsKey(key))
    {
      keys.Add(key, 0);
    }
    if (keys.Count > 1)
    {
      messages.Add(new ParseMessage(StringResources.fn, StringResources.fm));
      throw new ParseException(StringResources.fm);
    }
  }

  protected void CheckMomentUnique(Dictionary<string, int> keys,string key,List<ParseMessage> messages)
  {
    if (!keys.ContainsKey(key))
    {
      keys.Add(key, 0);
    }
    if (keys.Count > 1)
    {
      messages.Add(new ParseMessage(StringResources.fp, StringResources.fo));
      throw new ParseException(StringResources.fo);
    }
  }

  /// <summary>
  /// Builds the display text for this condition from the model that candidate.MeasureFor returns,
  /// which must not be null. The order is: the moment label plus a separator (only when the model
  /// uses draws and the label is non-empty), the model description, a separator, the error label,
  /// the bracketed label or parameter, and the weight suffix.
  /// </summary>
  internal string g(Candidate candidate)
  {
    string description = "";

    ChoiceModelBase model = candidate.MeasureFor(this);
    if (model.UsesDraws)
    {
      // With the default moment 6, GetMomentLabel returns "", so no prefix or separator is added.
      description = GetMomentLabel();
      if (description != "")
      {
        description = description + StringTable.a(19753);
      }
    }

    description = description + model.Description;
    description = description + StringTable.a(19753);

    string errorLabel = "";
    // This model description overrides the error kind with a fixed label.
    if (model.Description == StringTable.a(28863))
    {
      errorLabel = StringTable.a(23312);
    }
    else
    {
      errorLabel = GetErrorLabel();
    }

    description = description + errorLabel;

    // Error 7 appends t, but only when a label is present.
    if (Error == 7)
    {
      if (n != "")
      {
        description = description + StringTable.a(26631) + t + StringTable.a(24609);
      }
    }
    else
    {
      if (n != "")
      {
        description = description + StringTable.a(26631) + n + StringTable.a(24609);
      }
    }

    // The weight is formatted with plain ToString, so the current culture's format applies, not
    // options.NumberFormat.
    if (Weight != 1d)
    {
      description = description + StringTable.a(23395) + Weight.ToString();
    }

    // When the error label is the error-6 label, everything built so far is discarded and only
    // that label is returned.
    if (errorLabel == StringTable.a(23423))
    {
      description = errorLabel;
    }

    return description;
  }

  /// <summary>
  /// Moments 1–5 have labels, while 6 and any other value give "". g relies on "" to skip the
  /// prefix, and subclasses may override this method.
  /// </summary>
  public virtual string GetMomentLabel()
  {
    if (Moment == 1)
    {
      return StringTable.a(23391);
    }
    else if (Moment == 2)
    {
      return StringTable.a(23377);
    }
    else if (Moment == 3)
    {
      return StringTable.a(23457);
    }
    else if (Moment == 4)
    {
      return StringTable.a(23426);
    }
    else if (Moment == 5)
    {
      return StringTable.a(23441);
    }
    else
    {
      return "";
    }
  }
  /// <summary>
  /// Errors 1 and 8 share the same label. Error 6 returns the label that makes g return it alone,
  /// and unlisted codes give "".
  /// </summary>
  public virtual string GetErrorLabel()
  {
    if (Error == 1)
    {
      return StringTable.a(23520);
    }
    else if (Error == 2)
    {
      return StringTable.a(23544);
    }
    else if (Error == 3)
    {
      return StringTable.a(23536);
    }
    else if (Error == 4)
    {
      return StringTable.a(23493);
    }
    else if (Error == 7)
    {
      return StringTable.a(23514);
    }
    else if (Error == 8)
    {
      return StringTable.a(23520);
    }
    else if (Error == 6)
    {
      return StringTable.a(23423);
    }
    else if (Error == 9)
    {
      return StringTable.a(23085);
    }
    else
    {
      return "";
    }
  }

  /// <summary>
  /// Maps every kind code c can produce, including the remapped 14–20, to text. Any other code
  /// gives "".
  /// </summary>
  public string v
  {
    get 
    {
      if (this.o == 1)
      {
          return StringTable.a(26763);
      }
      else if (this.o == 7)
      {
          return StringTable.a(19197);
      }
      else if (this.o == 8)
      {
          return StringTable.a(19194);
      }
      else if (this.o == 9)
      {
          return StringTable.a(16488);
      }
      else if (this.o == 10)
      {
          return StringTable.a(16459);
      }
      else if (this.o == 11)
      {
          return StringTable.a(16525);
      }
      else if (this.o == 12)
      {
          return StringTable.a(16616);
      }
      else if (this.o == 2)
      {
          return StringTable.a(23101);
      }
      else if (this.o == 3)
      {
          return StringTable.a(23096);
      }
      else if (this.o == 4)
      {
        return StringTable.a(28863);
      }
      else if (this.o == 14)
      {
          return StringTable.a(16607);
      }
      else if (this.o == 15)
      {
          return StringTable.a(24380);
      }
      else if (this.o == 16)
      {
          return StringTable.a(24347);
      }
      else if (this.o == 17)
      {
          return StringTable.a(24442);
      }
      else if (this.o == 18)
      {
          return StringTable.a(24405);
      }
      else if (this.o == 19)
      {
          return StringTable.a(24456);
      }
      else if (this.o == 20)
      {
          return StringTable.a(24571);
      }
      else
      {
        return "";
      }
    }
  }
  /// <summary>
  /// Returns the keyword string c matches for each error kind, such as StringTable.a(24001) for
  /// Error 2, always the rank-1 keyword, so Rank is not reflected. Errors 3 and 7 return their
  /// prefix strings, and 6 and 8 give "".
  /// </summary>
  public string w
  {
    get 
    {
      if (Error == 2)
      {
          return StringTable.a(24001);
      }
      else if (Error == 4)
      {
          return StringTable.a(24028);
      }
      else if (Error == 1)
      {
          return StringTable.a(24006);
      }
      else if (Error == 3)
      {
          return StringTable.a(23653);
      }
      else if (Error == 7)
      {
          return StringTable.a(24023);
      }
      else if (Error == 9)
      {
          return StringTable.a(23648);
      }
      else
      {
        return "";
      }
    }
  }
  /// <summary>
  /// Uses different StringTable entries from GetMomentLabel, and gives moment 6 a non-empty text.
  /// </summary>
  public string x
  {
    get 
    {
      if (Moment == 6)
      {
          return StringTable.a(23093);
      }
      else if (Moment == 5)
      {
          return StringTable.a(23055);
      }
      else if (Moment == 1)
      {
          return StringTable.a(23047);
      }
      else if (Moment == 2)
      {
          return StringTable.a(23042);
      }
      else if (Moment == 4)
      {
          return StringTable.a(23067);
      }
      else if (Moment == 3)
      {
          return StringTable.a(23059);
      }
      else
      {
        return "";
      }
    }
  }

  
  /// <summary>
  /// Sets the same codes that c sets for the keywords StringTable.a(24010) and
  /// StringTable.a(24004): kind 4, error 1, rank 2.
  /// </summary>
  public void h()
  {
    o = 4;
    Error = 1;
    Rank = 2;
  }

  private bool isNegated;
  private bool isFlagged;
  /// <summary>
  /// These two fields record which mode keyword c has seen, and nothing in this class clears them.
  /// </summary>
  protected bool firstModeSet;
  protected bool secondModeSet;

  protected string label = "";
  protected int kind = 1;
  private string reference = "";
  protected int errorKind = 1;
  protected int momentKind = 6;
  protected int rank = 1;
  protected double weight = 1d;
  private double zScoreValue=1.96;
  private string errorParameter = "";
}
