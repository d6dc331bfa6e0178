/*
 * Wraps a GCHandle around an object so native code can receive an IntPtr through the implicit
 * conversion. Pinned handles yield the object's fixed address, others yield the handle itself, and
 * Dispose frees the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnetro
{
	public sealed class AutoIntPtr : IDisposable
	{
		private GCHandle _gch;
		private readonly bool _pinned;

		[Obsolete("Don't use this constructor anymore. Use AutoIntPtr(obj, true) instead.")]
		public AutoIntPtr(Object obj) : this( obj, true )
		{ }

		public AutoIntPtr( Object obj, bool pinned )
		{
			_pinned = pinned;

			if ( pinned )
			{
				_gch = GCHandle
					.Alloc( obj, GCHandleType.Pinned );
			}
			else
			{
				_gch = GCHandle.Alloc( obj );
			}
		}

		public void Dispose()
		{
			Dispose( true );

			GC.SuppressFinalize( this );
		}

		public static implicit operator IntPtr( AutoIntPtr ap )
		{
			return ap._pinned
				? ap._gch.AddrOfPinnedObject()
				: GCHandle.ToIntPtr( ap._gch );
		}

		void Dispose( bool disposing )
		{
			// The IsAllocated check makes a repeated Dispose call do nothing.
			if ( disposing && _gch.IsAllocated )
			{
				_gch.Free();
			}
		}
	}
}
