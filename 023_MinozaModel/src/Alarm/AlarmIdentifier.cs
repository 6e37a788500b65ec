/*
 * Wraps an unsigned 32-bit alarm number together with a label for debugging. Equality, hashing and
 * string output use only the number, so identifiers with different labels compare equal.
 */
using JetBrains.Annotations;
using System;
using System.Runtime.CompilerServices;

namespace Minoza.Model.Alarm{
	public struct AlarmIdentifier{
		private readonly string _debugName;
		public string DebugName{ get{ return _debugName; } }
		private readonly UInt32 _identifier;
		public AlarmIdentifier(uint identifier, [NotNull] string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0){
			_identifier = identifier;
			_debugName = !String.IsNullOrWhiteSpace(debugName) ? debugName : $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
		}

		public override string ToString(){
			return _identifier.ToString();
		}

		public UInt32 ToUint(){
			return _identifier;
		}

		public int ToInt(){
			// In an unchecked context, values above int.MaxValue wrap to negatives, e.g.
			// 4294967295 gives -1.
			return (int)_identifier;
		}

		public static bool operator ==(AlarmIdentifier c1, AlarmIdentifier c2){
			return c1.Equals(c2);
		}

		public static bool operator !=(AlarmIdentifier c1, AlarmIdentifier c2){
			return !c1.Equals(c2);
		}

		public bool Equals(AlarmIdentifier other){
			return _identifier == other._identifier;
		}

		public override bool Equals(object obj){
			if(ReferenceEquals(null, obj))
				return false;
			return obj is AlarmIdentifier && Equals((AlarmIdentifier)obj);
		}

		public override int GetHashCode(){
			return (int)_identifier;
		}
	}
}
