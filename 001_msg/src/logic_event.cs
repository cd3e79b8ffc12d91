/*
 * Defines protobuf-net message contracts for battle events, mapping integer field tags to
 * properties so that instances can be written to and read from protocol-buffer bytes.
 * LogicalSyncEvent is the outer envelope and can hold a LogicalCommand, a LogicalVerifier or both.
 * Each of those nests smaller command or verifier messages that stay null until they are set.
 * TestCaseSyncEvent instead holds a per-frame snapshot built from LogicalActorDetail entries.
 * Integers use two's-complement varints, optional members equal to their declared default are left
 * out of the output, and required members are always written.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace msg
{
    /// <summary>
    /// Pair of optional integer coordinates. A position at 0,0 has an empty body and reads back as
    /// 0,0, because the omitted values equal the fields' initial values.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BaseGridPosition")]
    public class BaseGridPosition : IExtensible
    {
        private int _x;
        /// <summary>
        /// Tag 1 is a varint. x = 3 is written as key 0x08 then 0x03, two bytes; x = 0 is skipped.
        /// A negative x such as -1 takes ten bytes, because two's-complement varints are
        /// sign-extended to 64 bits and not zigzag-encoded.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y;
        /// <summary>
        /// Tag 2 uses key byte 0x10 and follows the same omission and sign-extension rules as x.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <summary>
        /// Store for fields whose tags no property here declares. It stays null until protobuf-net
        /// asks for it to be created.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// protobuf-net calls this explicit implementation. With createIfMissing true, Extensible
        /// allocates the store on first use; otherwise it returns the current value, which may be
        /// null. Undeclared tags read into the store are written back out on the next
        /// serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Links one boat_index to an ordered path of grid points. Elements are read back in the order
    /// they were written.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TroopWayPointInfo")]
    public class TroopWayPointInfo : IExtensible
    {
        private int _boat_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"boat_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int boat_index
        {
            get { return _boat_index; }
            set { _boat_index = value; }
        }
        /// <summary>
        /// Created once and never replaced, because the property has no setter. protobuf-net
        /// therefore appends into this instance, and merging bytes into an object that already
        /// holds points extends the list. Each point is its own length-prefixed tag-2 entry; the
        /// list is not packed.
        /// </summary>
        private readonly List<BaseGridPosition> _way_points = new List<BaseGridPosition>();
        [global::ProtoBuf.ProtoMember(2, Name = @"way_points", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BaseGridPosition> way_points
        {
            get { return _way_points; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// groupid_to_be_deployed is required and written even when 0, while boat_index_to_be_deployed
    /// is dropped when 0. An explicit boat 0 and an absent boat therefore both read back as 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalDeploymentCommand")]
    public class LogicalDeploymentCommand : IExtensible
    {
        private int _groupid_to_be_deployed;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"groupid_to_be_deployed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int groupid_to_be_deployed
        {
            get { return _groupid_to_be_deployed; }
            set { _groupid_to_be_deployed = value; }
        }
        private int _boat_index_to_be_deployed;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"boat_index_to_be_deployed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int boat_index_to_be_deployed
        {
            get { return _boat_index_to_be_deployed; }
            set { _boat_index_to_be_deployed = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds a single required integer, so the body is never empty: skill_type 0 still produces the
    /// two bytes 08 00.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalSkillCommand")]
    public class LogicalSkillCommand : IExtensible
    {
        private int _skill_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"skill_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skill_type
        {
            get { return _skill_type; }
            set { _skill_type = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds only an optional int that defaults to 0. With pad left at 0 the body is empty, and
    /// inside LogicalCommand this command shows up only as a zero-length tag-6 entry (bytes 32 00)
    /// produced by the non-null reference.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalRetreatCommand")]
    public class LogicalRetreatCommand : IExtensible
    {
        private int _pad;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"pad", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int pad
        {
            get { return _pad; }
            set { _pad = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Both fields are optional with default 0. A command for boat 0 and group 0 has an empty body
    /// and reads back the same as one with neither field set.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalHeroCastSkillCommand")]
    public class LogicalHeroCastSkillCommand : IExtensible
    {
        private int _boat_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"boat_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int boat_index
        {
            get { return _boat_index; }
            set { _boat_index = value; }
        }
        private int _groupid;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"groupid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int groupid
        {
            get { return _groupid; }
            set { _groupid = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Command stamped with a frame index. frame_index and command_type are always written, and
    /// tags 4 to 7 hold sub-commands that are absent from the output unless assigned. Nothing here
    /// ties command_type to which sub-command is set, so any combination, including none or
    /// several, round-trips exactly as given.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalCommand")]
    public class LogicalCommand : IExtensible
    {
        private int _frame_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"frame_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int frame_index
        {
            get { return _frame_index; }
            set { _frame_index = value; }
        }
        /// <summary>
        /// Optional nested position. When it is null, tag 2 is not written and a reader gets null
        /// again, not a default instance.
        /// </summary>
        private HundredfoldIntPosition _target_position = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"target_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public HundredfoldIntPosition target_position
        {
            get { return _target_position; }
            set { _target_position = value; }
        }
        /// <summary>
        /// Fields are emitted in ascending tag order. With frame_index 5, command_type 2 and
        /// nothing else set, the message is 08 05 18 02, four bytes.
        /// </summary>
        private int _command_type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"command_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int command_type
        {
            get { return _command_type; }
            set { _command_type = value; }
        }
        /// <summary>
        /// Each non-null sub-command is written as a length-prefixed nested message under its own
        /// tag, from 4 (key 0x22) to 7 (key 0x3A).
        /// </summary>
        private LogicalDeploymentCommand _deployment_command = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"deployment_command", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalDeploymentCommand deployment_command
        {
            get { return _deployment_command; }
            set { _deployment_command = value; }
        }
        private LogicalSkillCommand _skill_command = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"skill_command", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalSkillCommand skill_command
        {
            get { return _skill_command; }
            set { _skill_command = value; }
        }
        private LogicalRetreatCommand _retreat_command = null;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"retreat_command", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalRetreatCommand retreat_command
        {
            get { return _retreat_command; }
            set { _retreat_command = value; }
        }
        private LogicalHeroCastSkillCommand _hero_cast_skill_command = null;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"hero_cast_skill_command", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalHeroCastSkillCommand hero_cast_skill_command
        {
            get { return _hero_cast_skill_command; }
            set { _hero_cast_skill_command = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A verifier kind plus a free-form list of integer parameters. This class sets no rule on how
    /// many parameters a given kind carries.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalEssentialVerifier")]
    public class LogicalEssentialVerifier : IExtensible
    {
        private int _essential_verifier_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"essential_verifier_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int essential_verifier_type
        {
            get { return _essential_verifier_type; }
            set { _essential_verifier_type = value; }
        }
        /// <summary>
        /// Read-only and unpacked, so each element gets its own key. For [5, -1] the bytes are 10
        /// 05 10 followed by ten bytes for -1, thirteen bytes in all. An empty list writes nothing
        /// and reads back empty, never null.
        /// </summary>
        private readonly List<int> _int_params = new List<int>();
        [global::ProtoBuf.ProtoMember(2, Name = @"int_params", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> int_params
        {
            get { return _int_params; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Setup record for a battle. The required random_seed is always written. The target, the
    /// defender map and the version fields are optional, and the three attacker collections start
    /// empty and add nothing to the output while they stay empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalStartBattleVerifier")]
    public class LogicalStartBattleVerifier : IExtensible
    {
        /// <summary>
        /// A negative seed takes ten bytes under two's-complement varint encoding, compared with
        /// one to five bytes for a non-negative one.
        /// </summary>
        private int _random_seed;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"random_seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int random_seed
        {
            get { return _random_seed; }
            set { _random_seed = value; }
        }
        private BattleTarget _battle_target = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"battle_target", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public BattleTarget battle_target
        {
            get { return _battle_target; }
            set { _battle_target = value; }
        }
        /// <summary>
        /// Three read-only attacker collections at tags 3, 4 and 5. Deserializing appends to them,
        /// and an absent tag leaves the corresponding list empty rather than null.
        /// </summary>
        private readonly List<Troop> _attacker_available_troops = new List<Troop>();
        [global::ProtoBuf.ProtoMember(3, Name = @"attacker_available_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Troop> attacker_available_troops
        {
            get { return _attacker_available_troops; }
        }

        private readonly List<Research> _attacker_researches = new List<Research>();
        [global::ProtoBuf.ProtoMember(4, Name = @"attacker_researches", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Research> attacker_researches
        {
            get { return _attacker_researches; }
        }

        private readonly List<Hero> _attacker_heroes = new List<Hero>();
        [global::ProtoBuf.ProtoMember(5, Name = @"attacker_heroes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Hero> attacker_heroes
        {
            get { return _attacker_heroes; }
        }

        /// <summary>
        /// Skipped when 0, so a reader cannot tell version 0 from no version.
        /// </summary>
        private int _current_version;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"current_version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_version
        {
            get { return _current_version; }
            set { _current_version = value; }
        }
        /// <summary>
        /// Both "" and null are left out of the output. When the tag is absent, the initializer
        /// makes the string read back as empty; the getter returns null only after a caller sets
        /// null.
        /// </summary>
        private string _current_version_str = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"current_version_str", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string current_version_str
        {
            get { return _current_version_str; }
            set { _current_version_str = value; }
        }
        /// <summary>
        /// Optional defender map. Null at write time leaves tag 8 out, and the reader then also
        /// gets null.
        /// </summary>
        private HomeMapInfo _defender_map_info = null;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"defender_map_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public HomeMapInfo defender_map_info
        {
            get { return _defender_map_info; }
            set { _defender_map_info = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// End-of-battle record: a required result code plus three troop lists at tags 2 to 4.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalEndBattleVerifier")]
    public class LogicalEndBattleVerifier : IExtensible
    {
        private int _battle_result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battle_result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int battle_result
        {
            get { return _battle_result; }
            set { _battle_result = value; }
        }
        /// <summary>
        /// All three lists hold the same Troop type, so which list an entry belongs to is carried
        /// only by the tag it was written under. Moving an element between lists changes its tag on
        /// the wire.
        /// </summary>
        private readonly List<Troop> _attacker_deployed_troops = new List<Troop>();
        [global::ProtoBuf.ProtoMember(2, Name = @"attacker_deployed_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Troop> attacker_deployed_troops
        {
            get { return _attacker_deployed_troops; }
        }

        private readonly List<Troop> _attacker_destroyed_troops = new List<Troop>();
        [global::ProtoBuf.ProtoMember(3, Name = @"attacker_destroyed_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Troop> attacker_destroyed_troops
        {
            get { return _attacker_destroyed_troops; }
        }

        private readonly List<Troop> _defender_destroyed_troops = new List<Troop>();
        [global::ProtoBuf.ProtoMember(4, Name = @"defender_destroyed_troops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Troop> defender_destroyed_troops
        {
            get { return _defender_destroyed_troops; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Verifier envelope stamped with a frame index. verifier_type is always written, and tags 3 to
    /// 5 hold optional payloads. The type code and the set payload are independent here: every
    /// non-null reference is written as its own length-prefixed sub-message.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalVerifier")]
    public class LogicalVerifier : IExtensible
    {
        private int _frame_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"frame_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int frame_index
        {
            get { return _frame_index; }
            set { _frame_index = value; }
        }
        private int _verifier_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"verifier_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int verifier_type
        {
            get { return _verifier_type; }
            set { _verifier_type = value; }
        }
        /// <summary>
        /// Optional payloads at tags 3, 4 and 5. Null ones are omitted and read back as null.
        /// </summary>
        private LogicalEssentialVerifier _essential_verifier = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"essential_verifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalEssentialVerifier essential_verifier
        {
            get { return _essential_verifier; }
            set { _essential_verifier = value; }
        }
        private LogicalStartBattleVerifier _start_battle_verifier = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"start_battle_verifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalStartBattleVerifier start_battle_verifier
        {
            get { return _start_battle_verifier; }
            set { _start_battle_verifier = value; }
        }
        private LogicalEndBattleVerifier _end_battle_verifier = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"end_battle_verifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalEndBattleVerifier end_battle_verifier
        {
            get { return _end_battle_verifier; }
            set { _end_battle_verifier = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Outermost event, with event_type on tag 2 and the payloads on tags 3 and 4. No member uses
    /// tag 1, so a tag-1 field in incoming bytes is stored in the extension object instead of being
    /// mapped to a property.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalSyncEvent")]
    public class LogicalSyncEvent : IExtensible
    {
        private int _event_type;
        /// <summary>
        /// Required, so it is always written: event_type 1 with no payload encodes as 10 01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"event_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int event_type
        {
            get { return _event_type; }
            set { _event_type = value; }
        }
        private LogicalCommand _logical_command = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"logical_command", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalCommand logical_command
        {
            get { return _logical_command; }
            set { _logical_command = value; }
        }
        private LogicalVerifier _logical_verifier = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"logical_verifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalVerifier logical_verifier
        {
            get { return _logical_verifier; }
            set { _logical_verifier = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A separate envelope whose tags start at 1. It reuses LogicalEndBattleVerifier, so the same
    /// end-of-battle object can be placed here or in LogicalVerifier without conversion.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TestCaseSyncEvent")]
    public class TestCaseSyncEvent : IExtensible
    {
        private int _event_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"event_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int event_type
        {
            get { return _event_type; }
            set { _event_type = value; }
        }
        /// <summary>
        /// Per-frame snapshot. Null leaves tag 2 out.
        /// </summary>
        private BattlePerFrameDetails _frame_details = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"frame_details", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public BattlePerFrameDetails frame_details
        {
            get { return _frame_details; }
            set { _frame_details = value; }
        }
        private LogicalEndBattleVerifier _end_battle_verifier = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"end_battle_verifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public LogicalEndBattleVerifier end_battle_verifier
        {
            get { return _end_battle_verifier; }
            set { _end_battle_verifier = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// State of one actor in one frame. Tags 1 to 3 are required; tags 4 to 21 are optional
    /// integers or a position that are omitted when 0 or null. Because 0 is also the omitted value,
    /// a hitpoints of 0 and a missing hitpoints both read back as 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LogicalActorDetail")]
    public class LogicalActorDetail : IExtensible
    {
        private int _actor_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"actor_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actor_id
        {
            get { return _actor_id; }
            set { _actor_id = value; }
        }
        private int _actor_status;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"actor_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actor_status
        {
            get { return _actor_status; }
            set { _actor_status = value; }
        }
        /// <summary>
        /// Declared required but reference-typed and starting null. It holds a value only after
        /// assignment or after a read that found tag 3.
        /// </summary>
        private HundredfoldIntPosition _location = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public HundredfoldIntPosition location
        {
            get { return _location; }
            set { _location = value; }
        }
        private int _hitpoints;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"hitpoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int hitpoints
        {
            get { return _hitpoints; }
            set { _hitpoints = value; }
        }
        private int _max_hitpoints;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"max_hitpoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int max_hitpoints
        {
            get { return _max_hitpoints; }
            set { _max_hitpoints = value; }
        }
        private int _data_id;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"data_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int data_id
        {
            get { return _data_id; }
            set { _data_id = value; }
        }
        /// <summary>
        /// Plain integers at tags 7 and 8, separate from the location at tag 3. This class keeps no
        /// relation between them, so each must be set on its own.
        /// </summary>
        private int _x;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _team_num;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"team_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int team_num
        {
            get { return _team_num; }
            set { _team_num = value; }
        }
        /// <summary>
        /// Optional second position at tag 11. Null leaves it out and reads back as null.
        /// </summary>
        private HundredfoldIntPosition _target_pos = null;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"target_pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public HundredfoldIntPosition target_pos
        {
            get { return _target_pos; }
            set { _target_pos = value; }
        }
        private int _movement_status;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"movement_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int movement_status
        {
            get { return _movement_status; }
            set { _movement_status = value; }
        }
        private int _current_direction_r;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"current_direction_r", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_direction_r
        {
            get { return _current_direction_r; }
            set { _current_direction_r = value; }
        }
        private int _current_direction_s;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"current_direction_s", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_direction_s
        {
            get { return _current_direction_s; }
            set { _current_direction_s = value; }
        }
        private int _current_movement_frame;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"current_movement_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_movement_frame
        {
            get { return _current_movement_frame; }
            set { _current_movement_frame = value; }
        }
        private int _current_movement_total_frame;
        /// <summary>
        /// Tags from 16 upward need a two-byte key. This field starts with 0x80 0x01, while tags 1
        /// to 15 fit in one key byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"current_movement_total_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_movement_total_frame
        {
            get { return _current_movement_total_frame; }
            set { _current_movement_total_frame = value; }
        }
        private int _current_reload_frame;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"current_reload_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_reload_frame
        {
            get { return _current_reload_frame; }
            set { _current_reload_frame = value; }
        }
        private int _current_interval_frame_before_attacking;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"current_interval_frame_before_attacking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_interval_frame_before_attacking
        {
            get { return _current_interval_frame_before_attacking; }
            set { _current_interval_frame_before_attacking = value; }
        }
        private int _current_interval_frame_after_attacking;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"current_interval_frame_after_attacking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int current_interval_frame_after_attacking
        {
            get { return _current_interval_frame_after_attacking; }
            set { _current_interval_frame_after_attacking = value; }
        }
        private int _de_active_frame;
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"de_active_frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int de_active_frame
        {
            get { return _de_active_frame; }
            set { _de_active_frame = value; }
        }
        private int _gunboat_current_skill_point;
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"gunboat_current_skill_point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int gunboat_current_skill_point
        {
            get { return _gunboat_current_skill_point; }
            set { _gunboat_current_skill_point = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A frame index plus one entry per actor. frame_index is always written, and actor_details
    /// keeps its write order when read.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattlePerFrameDetails")]
    public class BattlePerFrameDetails : IExtensible
    {
        private int _frame_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"frame_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int frame_index
        {
            get { return _frame_index; }
            set { _frame_index = value; }
        }
        /// <summary>
        /// Read-only list that deserialization appends to. Each actor is a separate length-prefixed
        /// tag-2 entry, so N actors add N keys and N length prefixes on top of their bodies.
        /// </summary>
        private readonly List<LogicalActorDetail> _actor_details = new List<LogicalActorDetail>();
        [global::ProtoBuf.ProtoMember(2, Name = @"actor_details", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<LogicalActorDetail> actor_details
        {
            get { return _actor_details; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
