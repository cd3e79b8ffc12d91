/*
 * Defines a protobuf-net message that records one battle: scalar outcome and timing values,
 * optional nested messages for the target and both sides, and repeated lists of the attacker's
 * researches, heroes and troops and of the defender's resources. The serializer matches every
 * member by its ProtoMember tag, so peers must agree on the tag number, not on the property name
 * or declaration order. Each optional scalar pairs a field initializer with an equal DefaultValue,
 * so a value at its default is left off the wire and an absent one reads back unchanged. Fields
 * under tags the class does not declare are kept in the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
    /// <summary>
    /// The contract name is used when protobuf-net emits a schema. Encoded bytes identify fields
    /// only by tag, so renaming the C# class does not change them.
    /// </summary>
    [Serializable, ProtoContract(Name="BattleLog")]
    public class BattleLog : IExtensible
    {
        /// <summary>
        /// This field has no initializer, so a stream without tag 1 leaves battle_target null, and
        /// callers must check for null before reading through it.
        /// </summary>
        private BattleTarget _battle_target;
        private int _resource_base_type = default(int);
        /// <summary>
        /// The seven lists are readonly and exposed through get-only properties. On read,
        /// protobuf-net adds decoded items into the list already held in the field instead of
        /// assigning a new list, which is why each list is created at construction.
        /// </summary>
        private readonly List<Research> _attacker_reseaches = new List<Research>();

        private readonly List<Hero> _attacker_heros = new List<Hero>();

        private readonly List<Troop> _attacker_available_troops = new List<Troop>();

        private readonly List<Troop> _attacker_deployed_troops = new List<Troop>();

        private readonly List<Troop> _attacker_destroyed_troops = new List<Troop>();

        private readonly List<Resource> _defender_lost_resources = new List<Resource>();

        private readonly List<Resource> _defender_current_resources = new List<Resource>();

        /// <summary>
        /// Under TwosComplement, unsigned 32-bit values are written as varints, so values from 1 to
        /// 127 take one byte after the key. Because of the DefaultValue on the property, 0 is not
        /// written at all.
        /// </summary>
        private uint _start_time = default(uint);
        private int _frame_count = default(int);
        private int _defend_result = default(int);
        /// <summary>
        /// These start null to match DefaultValue(null) on their properties, and a null side is
        /// simply omitted when writing.
        /// </summary>
        private BattlePlayerInfo _attacker_info = null;
        private BattlePlayerInfo _defender_info = null;
        private int _defender_lost_victory_points = default(int);
        private string _battle_replay_url = "";
        private int _battle_replay_version = default(int);
        private bool _has_revenged = default(bool);
        private int _diamond_award_count = default(int);
        private bool _has_awarded = default(bool);
        private IExtension extensionObject;

        public BattleLog()
        {
        }

        [ProtoMember(1, IsRequired = false, Name="battle_target", DataFormat = DataFormat.Default), DefaultValue(null)]
        public BattleTarget battle_target
        {
            get { return this._battle_target; }
            set { this._battle_target = value; }
        }

        [ProtoMember(2, IsRequired = false, Name="resource_base_type", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int resource_base_type
        {
            get { return this._resource_base_type; }
            set { this._resource_base_type = value; }
        }

        [DefaultValue((uint) 0)]
        [ProtoMember(3, IsRequired = false, Name="start_time", DataFormat = DataFormat.TwosComplement)]
        public uint start_time
        {
            get { return this._start_time; }
            set { this._start_time = value; }
        }

        [ProtoMember(4, IsRequired = false, Name="frame_count", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int frame_count
        {
            get { return this._frame_count; }
            set { this._frame_count = value; }
        }

        [ProtoMember(5, IsRequired = false, Name="defend_result", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int defend_result
        {
            get { return this._defend_result; }
            set { this._defend_result = value; }
        }

        [ProtoMember(6, IsRequired = false, Name="attacker_info", DataFormat = DataFormat.Default), DefaultValue(null)]
        public BattlePlayerInfo attacker_info
        {
            get { return this._attacker_info; }
            set { this._attacker_info = value; }
        }

        [ProtoMember(7, IsRequired = false, Name="defender_info", DataFormat = DataFormat.Default), DefaultValue(null)]
        public BattlePlayerInfo defender_info
        {
            get { return this._defender_info; }
            set { this._defender_info = value; }
        }

        /// <summary>
        /// This is a repeated field without packing. Each Research is written as its own tag-8
        /// entry and an empty list writes nothing. On read, items are appended to whatever the list
        /// already holds, so merging into an existing log extends the list instead of replacing it.
        /// </summary>
        [ProtoMember(8, Name="attacker_reseaches", DataFormat = DataFormat.Default)]
        public List<Research> attacker_reseaches
        {
            get { return this._attacker_reseaches; }
        }

        [ProtoMember(9, Name="attacker_heros", DataFormat = DataFormat.Default)]
        public List<Hero> attacker_heros
        {
            get { return this._attacker_heros; }
        }

        [ProtoMember(10, Name="attacker_available_troops", DataFormat = DataFormat.Default)]
        public List<Troop> attacker_available_troops
        {
            get { return this._attacker_available_troops; }
        }

        [ProtoMember(11, Name="attacker_deployed_troops", DataFormat = DataFormat.Default)]
        public List<Troop> attacker_deployed_troops
        {
            get { return this._attacker_deployed_troops; }
        }

        [ProtoMember(12, Name="attacker_destroyed_troops", DataFormat = DataFormat.Default)]
        public List<Troop> attacker_destroyed_troops
        {
            get { return this._attacker_destroyed_troops; }
        }

        [ProtoMember(13, Name="defender_lost_resources", DataFormat = DataFormat.Default)]
        public List<Resource> defender_lost_resources
        {
            get { return this._defender_lost_resources; }
        }

        [ProtoMember(14, Name="defender_current_resources", DataFormat = DataFormat.Default)]
        public List<Resource> defender_current_resources
        {
            get { return this._defender_current_resources; }
        }

        [ProtoMember(15, IsRequired = false, Name="defender_lost_victory_points", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int defender_lost_victory_points
        {
            get { return this._defender_lost_victory_points; }
            set { this._defender_lost_victory_points = value; }
        }

        [DefaultValue("")]
        [ProtoMember(16, IsRequired = false, Name="battle_replay_url", DataFormat = DataFormat.Default)]
        public string battle_replay_url
        {
            get { return this._battle_replay_url; }
            set { this._battle_replay_url = value; }
        }

        [ProtoMember(17, IsRequired = false, Name="battle_replay_version", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int battle_replay_version
        {
            get { return this._battle_replay_version; }
            set { this._battle_replay_version = value; }
        }

        /// <summary>
        /// Booleans go out as a varint 0 or 1. With DefaultValue(false), only true is written, and
        /// an absent tag leaves the initialised false.
        /// </summary>
        [ProtoMember(18, IsRequired = false, Name="has_revenged", DataFormat = DataFormat.Default), DefaultValue(false)]
        public bool has_revenged
        {
            get { return this._has_revenged; }
            set { this._has_revenged = value; }
        }

        [ProtoMember(19, IsRequired = false, Name="diamond_award_count", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int diamond_award_count
        {
            get { return this._diamond_award_count; }
            set { this._diamond_award_count = value; }
        }

        [DefaultValue(false)]
        [ProtoMember(20, IsRequired = false, Name="has_awarded", DataFormat = DataFormat.Default)]
        public bool has_awarded
        {
            get { return this._has_awarded; }
            set { this._has_awarded = value; }
        }

        /// <summary>
        /// This explicit interface member gives protobuf-net the per-instance store for fields
        /// under undeclared tags. The store is created only when createIfMissing is true, and such
        /// fields survive being read and written again.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}//EOF
