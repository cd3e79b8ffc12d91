/*
 * Lists gender filter values for messages; zero, and so the enum's default, is LBS_GENDER_ALL.
 */
namespace msg
{
  [global::ProtoBuf.ProtoContract(Name=@"LBS_GENDER")]
  public enum LBS_GENDER
  {

    [global::ProtoBuf.ProtoEnum(Name=@"LBS_GENDER_ALL", Value=0)]
    LBS_GENDER_ALL = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"LBS_GENDER_MALE", Value=1)]
    LBS_GENDER_MALE = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"LBS_GENDER_FEMALE", Value=2)]
    LBS_GENDER_FEMALE = 2
  }
  
}
