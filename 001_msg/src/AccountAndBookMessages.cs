/*
 * Declares protobuf-net message contracts: plain classes whose properties carry numbered field
 * attributes that the protobuf-net serializer reads to encode and decode them, with no logic
 * beyond get and set. The client description record is nested by reference inside both the login
 * request and the logout request, and the book responses embed further message objects for bag and
 * growth data. The login response, the get-step response and the set-step request all carry a pair
 * of ulong step values under different field numbers. Every class implements IExtensible, so
 * fields with unknown numbers read from the wire are held and written back rather than dropped.
 * Optional fields equal to their declared default are skipped on write, so each field initializer
 * and its DefaultValue attribute form a matched pair.
 */
namespace msg {
  /// <summary>
  /// Every member of this message is optional, so a new instance has all fields at their defaults
  /// and encodes to an empty payload. A receiver that decodes an empty payload gets back exactly
  /// those initializer values.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLoginClientInfo")]
  public class CSLoginClientInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts at -100 rather than 0 so it equals the DefaultValue(-100) on the property. If the two
    /// ever differ, a value equal to the attribute is skipped on write and decoded as the
    /// initializer instead. For example, with an initializer of 0, a sender setting -100 would omit
    /// the field and the receiver would read 0.
    /// </summary>
    private int _plat_id = -100;
    /// <summary>
    /// String fields start as the empty string rather than null, matching DefaultValue(""), so an
    /// unset string is omitted on write and reads back as "" rather than null.
    /// </summary>
    private string _client_version = "";
    private string _system_software = "";
    private string _system_hardware = "";
    private string _telecomm_oper = "";
    private string _network = "";
    /// <summary>
    /// Int fields with no initializer start at 0, which matches their DefaultValue(default(int)); a
    /// 0 here is never written to the wire.
    /// </summary>
    private int _width;
    private int _hight;
    private int _density;
    private int _channel;
    private string _uuid = "";
    private string _cpu_info = "";
    private int _memory;
    private string _gl_render = "";
    private string _gl_version = "";
    private string _device_id = "";
    /// <summary>
    /// Store for fields whose numbers this class does not declare; it stays null until
    /// Extensible.GetExtensionObject allocates it through the interface method at the end of the
    /// class.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    public CSLoginClientInfo() {}

    /// <summary>
    /// Under TwosComplement a negative int is written as a sign-extended varint of ten bytes. -100
    /// itself costs nothing because it equals the default and is skipped, but -1 would take ten
    /// bytes plus its tag, where ZigZag would need one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"plat_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(-100)]
    public int plat_id
    {
      get { return _plat_id; }
      set { _plat_id = value; }
    }

    /// <summary>
    /// The Name here sets the field's name for schema generation only; the wire carries just the
    /// number 2. Renaming the property keeps old payloads readable, but renumbering breaks them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"client_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string client_version
    {
      get { return _client_version; }
      set { _client_version = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"system_software", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string system_software
    {
      get { return _system_software; }
      set { _system_software = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"system_hardware", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string system_hardware
    {
      get { return _system_hardware; }
      set { _system_hardware = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"telecomm_oper", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string telecomm_oper
    {
      get { return _telecomm_oper; }
      set { _telecomm_oper = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"network", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string network
    {
      get { return _network; }
      set { _network = value; }
    }

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int width
    {
      get { return _width; }
      set { _width = value; }
    }

    /// <summary>
    /// Field 8 is read and written on its own; nothing in this class ties its value to width at
    /// field 7.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hight
    {
      get { return _hight; }
      set { _hight = value; }
    }

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"density", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int density
    {
      get { return _density; }
      set { _density = value; }
    }

    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"uuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string uuid
    {
      get { return _uuid; }
      set { _uuid = value; }
    }

    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"cpu_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string cpu_info
    {
      get { return _cpu_info; }
      set { _cpu_info = value; }
    }

    /// <summary>
    /// An int field encoded as a plain varint: small non-negative values such as 100 take one byte,
    /// 300 takes two.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"memory", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int memory
    {
      get { return _memory; }
      set { _memory = value; }
    }

    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"gl_render", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string gl_render
    {
      get { return _gl_render; }
      set { _gl_render = value; }
    }

    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"gl_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string gl_version
    {
      get { return _gl_version; }
      set { _gl_version = value; }
    }

    /// <summary>
    /// The highest number in this message, 16, and the first whose tag needs two bytes: the tag is
    /// 16 shifted left 3 bits, or-ed with wire type 2, giving 130, which exceeds 127 and so spans
    /// two varint bytes. Numbers 1 to 15 fit in one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string device_id
    {
      get { return _device_id; }
      set { _device_id = value; }
    }

    /// <summary>
    /// Explicit interface member that protobuf-net calls to reach the unknown-field store. With
    /// createIfMissing true the helper allocates the store on first use; with false it returns
    /// whatever exists, which may be null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Only access_token is required here; every other member is optional and omitted when it equals
  /// its default.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountLoginReq")]
  public class CSAccountLoginReq : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Has no initializer and no DefaultValue, so it is null until set, unlike the other strings in
    /// this class, which start as "".
    /// </summary>
    private string _access_token;
    /// <summary>
    /// The nested client record defaults to null, matching DefaultValue(null), so an absent record
    /// is omitted on write and reads back as null; readers must check for null before using it.
    /// </summary>
    private CSLoginClientInfo _client_info = null;
    private int _is_reconnect_resume = default(int);
    private string _session_id = "";
    private string _session_type = "";
    private string _pf = "";
    private string _pay_token = "";
    private string _refresh_token = "";
    private ulong _login_time_micro_sec = default(ulong);
    private string _xinge_device_token = "";
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountLoginReq() {}

    /// <summary>
    /// IsRequired true makes protobuf-net write this field even when it holds its type's default,
    /// which is why it carries no DefaultValue attribute.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string access_token
    {
      get { return _access_token; }
      set { _access_token = value; }
    }

    /// <summary>
    /// DataFormat.Default on a class-typed member makes it a length-prefixed embedded message under
    /// field 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"client_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CSLoginClientInfo client_info
    {
      get { return _client_info; }
      set { _client_info = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"is_reconnect_resume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int is_reconnect_resume
    {
      get { return _is_reconnect_resume; }
      set { _is_reconnect_resume = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"session_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string session_id
    {
      get { return _session_id; }
      set { _session_id = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"session_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string session_type
    {
      get { return _session_type; }
      set { _session_type = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"pf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string pf
    {
      get { return _pf; }
      set { _pf = value; }
    }

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"pay_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string pay_token
    {
      get { return _pay_token; }
      set { _pay_token = value; }
    }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"refresh_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string refresh_token
    {
      get { return _refresh_token; }
      set { _refresh_token = value; }
    }

    /// <summary>
    /// Numbered 9 while login_time_micro_sec is 10, the reverse of the backing field order; only
    /// the numbers matter on the wire, so declarations can be reordered freely.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"xinge_device_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string xinge_device_token
    {
      get { return _xinge_device_token; }
      set { _xinge_device_token = value; }
    }

    /// <summary>
    /// A ulong written as a plain varint: any value up to 2^64−1 fits, and values of 2^63 or more
    /// take ten bytes. A value of 0 equals the default and is omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"login_time_micro_sec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong login_time_micro_sec
    {
      get { return _login_time_micro_sec; }
      set { _login_time_micro_sec = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Here result is the only required member and is always written; the remaining ten members are
  /// optional and omitted at their defaults.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountLoginRes")]
  public class CSAccountLoginRes : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts at 0 with no initializer; because the field is required, a 0 still appears on the
    /// wire rather than being skipped.
    /// </summary>
    private int _result;
    private int _exp = default(int);
    private int _online_time_cur_day = default(int);
    private int _attack_remain_time = default(int);
    private string _new_client_version = "";
    private string _new_client_download_url = "";
    /// <summary>
    /// A uint under TwosComplement is a plain varint of its unsigned value, so no sign extension
    /// applies.
    /// </summary>
    private uint _get_guide_succ = default(uint);
    /// <summary>
    /// These two ulong steps are fields 8 and 9 here, but 2 and 3 in the get-step response and 1
    /// and 2 in the set-step request. Moving values between these messages must go by property
    /// name, never by field number.
    /// </summary>
    private ulong _required_step = default(ulong);
    private ulong _triggered_step = default(ulong);
    private string _crypt_key = "";
    private int _townhall_lvl = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountLoginRes() {}

    /// <summary>
    /// Field 1 is required while every other field in this message is optional.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"online_time_cur_day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int online_time_cur_day
    {
      get { return _online_time_cur_day; }
      set { _online_time_cur_day = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"attack_remain_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int attack_remain_time
    {
      get { return _attack_remain_time; }
      set { _attack_remain_time = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"new_client_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string new_client_version
    {
      get { return _new_client_version; }
      set { _new_client_version = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"new_client_download_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string new_client_download_url
    {
      get { return _new_client_download_url; }
      set { _new_client_download_url = value; }
    }

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"get_guide_succ", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint get_guide_succ
    {
      get { return _get_guide_succ; }
      set { _get_guide_succ = value; }
    }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"required_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong required_step
    {
      get { return _required_step; }
      set { _required_step = value; }
    }

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"triggered_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong triggered_step
    {
      get { return _triggered_step; }
      set { _triggered_step = value; }
    }

    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"crypt_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string crypt_key
    {
      get { return _crypt_key; }
      set { _crypt_key = value; }
    }

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"townhall_lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int townhall_lvl
    {
      get { return _townhall_lvl; }
      set { _townhall_lvl = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Reuses the same nested client record type as field 1, where the login request uses field 2 for
  /// it; the two messages number it differently.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountLogoutReq")]
  public class CSAccountLogoutReq : global::ProtoBuf.IExtensible
  {
    private CSLoginClientInfo _client_info = null;
    private ulong _login_time_micro_sec = default(ulong);
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountLogoutReq() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"client_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CSLoginClientInfo client_info
    {
      get { return _client_info; }
      set { _client_info = value; }
    }

    /// <summary>
    /// The ulong time value is field 2 here and field 10 in the login request, with the same varint
    /// encoding and default of 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"login_time_micro_sec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong login_time_micro_sec
    {
      get { return _login_time_micro_sec; }
      set { _login_time_micro_sec = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Carries only the required result, so every encoded instance has that one field, even when it
  /// is 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountLogoutRes")]
  public class CSAccountLogoutRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountLogoutRes() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// With req_all at 0, its default, nothing is written and the request encodes to an empty
  /// message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountGetGuideStepReq")]
  public class CSAccountGetGuideStepReq : global::ProtoBuf.IExtensible
  {
    private int _req_all = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountGetGuideStepReq() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"req_all", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int req_all
    {
      get { return _req_all; }
      set { _req_all = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// result is required; the two optional step fields are written only when non-zero.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountGetGuideStepRes")]
  public class CSAccountGetGuideStepRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    private ulong _required_step = default(ulong);
    private ulong _triggered_step = default(ulong);
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountGetGuideStepRes() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"required_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong required_step
    {
      get { return _required_step; }
      set { _required_step = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"triggered_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong triggered_step
    {
      get { return _triggered_step; }
      set { _triggered_step = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Has no required fields; if both steps are 0 the request encodes to an empty message, which the
  /// receiver decodes with both steps at 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountSetGuideStepReq")]
  public class CSAccountSetGuideStepReq : global::ProtoBuf.IExtensible
  {
    private ulong _required_step = default(ulong);
    private ulong _triggered_step = default(ulong);
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountSetGuideStepReq() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"required_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong required_step
    {
      get { return _required_step; }
      set { _required_step = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"triggered_step", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong triggered_step
    {
      get { return _triggered_step; }
      set { _triggered_step = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Holds only a required result, always present on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountSetGuideStepRes")]
  public class CSAccountSetGuideStepRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountSetGuideStepRes() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// kick_reason is optional with default 0, so a kick with reason 0 encodes to an empty message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSAccountKick")]
  public class CSAccountKick : global::ProtoBuf.IExtensible
  {
    private int _kick_reason = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    public CSAccountKick() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"kick_reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int kick_reason
    {
      get { return _kick_reason; }
      set { _kick_reason = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// The single int field is required, so it is written even when it is 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBookAssembleReq")]
  public class CSBookAssembleReq : global::ProtoBuf.IExtensible
  {
    private int _book_data;
    private global::ProtoBuf.IExtension extensionObject;

    public CSBookAssembleReq() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"book_data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int book_data
    {
      get { return _book_data; }
      set { _book_data = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// result is required; book_data and the embedded bag_update are optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBookAssembleRes")]
  public class CSBookAssembleRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    private int _book_data = default(int);
    /// <summary>
    /// Nested message defaulting to null, matching DefaultValue(null); a null value is omitted on
    /// write and reads back as null.
    /// </summary>
    private CSBagUpdate _bag_update = null;
    private global::ProtoBuf.IExtension extensionObject;

    public CSBookAssembleRes() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"book_data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int book_data
    {
      get { return _book_data; }
      set { _book_data = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bag_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CSBagUpdate bag_update
    {
      get { return _bag_update; }
      set { _bag_update = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// All four ints are required, so each one is written even when it is 0, and none carries a
  /// DefaultValue attribute.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBookLearnReq")]
  public class CSBookLearnReq : global::ProtoBuf.IExtensible
  {
    private int _hero_data;
    private int _book_type;
    private int _book_level;
    private int _book_pos;
    private global::ProtoBuf.IExtension extensionObject;

    public CSBookLearnReq() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"hero_data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int hero_data
    {
      get { return _hero_data; }
      set { _hero_data = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"book_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int book_type
    {
      get { return _book_type; }
      set { _book_type = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"book_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int book_level
    {
      get { return _book_level; }
      set { _book_level = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"book_pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int book_pos
    {
      get { return _book_pos; }
      set { _book_pos = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Carries the four request values as optional fields 2 to 5, shifted up by one because result
  /// takes field 1. For example, book_pos is field 4 in the request but field 5 here.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBookLearnRes")]
  public class CSBookLearnRes : global::ProtoBuf.IExtensible
  {
    private int _result;
    private int _hero_data = default(int);
    private int _book_type = default(int);
    private int _book_level = default(int);
    private int _book_pos = default(int);
    /// <summary>
    /// Both nested messages start null and are omitted when still null; a decoded response may lack
    /// either one.
    /// </summary>
    private HeroBookGrowthInfo _growth_info = null;
    private CSBagUpdate _bag_update = null;
    private global::ProtoBuf.IExtension extensionObject;

    public CSBookLearnRes() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"hero_data", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hero_data
    {
      get { return _hero_data; }
      set { _hero_data = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"book_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int book_type
    {
      get { return _book_type; }
      set { _book_type = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"book_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int book_level
    {
      get { return _book_level; }
      set { _book_level = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"book_pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int book_pos
    {
      get { return _book_pos; }
      set { _book_pos = value; }
    }

    /// <summary>
    /// growth_info is field 6 and bag_update field 7; the bag_update field number differs from the
    /// one in the book assemble response, where it is 3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"growth_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public HeroBookGrowthInfo growth_info
    {
      get { return _growth_info; }
      set { _growth_info = value; }
    }

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bag_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CSBagUpdate bag_update
    {
      get { return _bag_update; }
      set { _bag_update = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// page_id and num_per_page are required and always written; page_count is optional and omitted
  /// when it is 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageInfo")]
  public class PageInfo : global::ProtoBuf.IExtensible
  {
    private int _page_id;
    private int _num_per_page;
    private int _page_count = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    public PageInfo() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int page_id
    {
      get { return _page_id; }
      set { _page_id = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"num_per_page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int num_per_page
    {
      get { return _num_per_page; }
      set { _num_per_page = value; }
    }

    /// <summary>
    /// The only optional member in this message; it reads back as 0 when absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"page_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int page_count
    {
      get { return _page_count; }
      set { _page_count = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
