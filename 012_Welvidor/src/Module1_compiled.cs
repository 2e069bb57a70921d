/*
 * Low-level pointer helpers that back string, vector and tree containers and exception objects,
 * together with three Revit geometry routines. The helpers address elements by fixed byte strides,
 * check allocation sizes against overflow, choose a growth size, and construct values in place.
 * Allocation runs from an element count through a size function (ejz, env, erc, erf), which calls
 * eia when the count is too large, and then through ejy. Release goes through ejn with the same
 * count-times-stride product. Several teardown helpers (ekr, eks, elg, eoo, eri) run a cleanup
 * routine, free the object only when bit 0 of their flag is set, and return the pointer in both
 * cases. The arc routines eld and ele report failure by writing -1 through an int pointer and
 * returning a fallback value instead of throwing.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

internal partial class Module1
{
	/// <summary>
	/// Passes the same address on to ehl, reinterpreted as its exception base.
	/// </summary>
	internal static unsafe void ehp(std.bad_alloc* u)
	{
		ehl((std.exception*)u);
	}

	/// <summary>
	/// Chains through ehp, so this call also ends in ehl with the unchanged address.
	/// </summary>
	internal static unsafe void ehr(std.bad_array_new_length* u0)
	{
		ehp((std.bad_alloc*)u0);
	}

	internal static unsafe void ehs(std.exception_ptr* u0)
	{
		__ExceptionPtrDestroy(u0);
	}

	/// <summary>
	/// Copies _Rhs into u0 through __ExceptionPtrCopy and returns u0, so the call can be used like
	/// an assignment in a chain.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.exception_ptr* eht(std.exception_ptr* u0, std.exception_ptr* _Rhs)
	{
		std.exception_ptr* result;
		__ExceptionPtrCopy(u0, _Rhs);
		result = u0;
		return result;
	}

	/// <summary>
	/// Binds an iterator to a container by copying the container's first 8 bytes (its proxy
	/// pointer) into the iterator's first 8 bytes. With no parent it stores zero, which leaves the
	/// iterator unbound.
	/// </summary>
	internal static unsafe void ehy(std._Iterator_base12* u0, std._Container_base12* _Parent)
	{
		if (_Parent != null)
		{
			std._Container_proxy* proxy = (std._Container_proxy*)(*(long*)_Parent);
			*(long*)u0 = (long)proxy;
		}
		else
		{
			*(long*)u0 = 0L;
		}
	}

	/// <summary>
	/// Takes no input and returns true on every call.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __MTraceEnabledFunc()
	{
		bool result = true;
		return result;
	}

	/// <summary>
	/// Placement form: _Size is ignored and _Where comes back unchanged, so a write through the
	/// result builds the value at the caller's address. ejw, eps and epx use it this way.
	/// </summary>
	internal static unsafe void* @new(ulong _Size, void* _Where)
	{
		void* result;
		void* value = _Where;
		result = value;
		return result;
	}

	internal static long ehz()
	{
		long value = long.MaxValue;
		return value;
	}

	internal static unsafe void* eib(ulong _Bytes)
	{
		void* result = @new(_Bytes);
		return result;
	}

	internal static ulong eid(ulong _Len)
	{
		ulong value = _Len;
		return value;
	}

	internal static unsafe void eie(std._Container_base0* u0)
	{
	}

	internal static unsafe std._Fake_proxy_ptr_impl* eif(std._Fake_proxy_ptr_impl* u0, std._Fake_allocator* A_0, std._Container_base0* A_1)
	{
		return u0;
	}

	internal static unsafe void eig(std._Fake_proxy_ptr_impl* u0)
	{
	}

	internal static unsafe char* eim(std.basic_string* u0)
	{
		char* result = eiz((std._String_val*)u0);
		return result;
	}

	internal static unsafe std.basic_string* ein(std.basic_string* u0, char* _Ptr)
	{
		std.basic_string* result = eix(u0, _Ptr);
		return result;
	}

	internal static unsafe std.basic_string* ein(std.basic_string* u0, std.basic_string* _Right)
	{
		std.basic_string* result = eix(u0, _Right);
		return result;
	}

	internal static unsafe void eiq(std._String_pair* u0)
	{
		eir((std._String_val*)u0);
	}

	internal static unsafe void eir(std._String_val* u0)
	{
		eiy((std._String_val._Bxty*)u0);
	}

	internal static unsafe std._String_alloc* eis(std.basic_string* u0)
	{
		std._String_alloc* result = ejb((std._String_pair*)u0);
		return result;
	}

	/// <summary>
	/// Measures the terminated string with wcslen through ejg, then hands the length to the
	/// three-argument overload.
	/// </summary>
	internal static unsafe std.basic_string* eiv(std.basic_string* u0, char* _Ptr)
	{
		std.basic_string* result = eiv(u0, _Ptr, eid(ejg(_Ptr)));
		return result;
	}

	internal static unsafe std.basic_string* eix(std.basic_string* u0, char* _Ptr)
	{
		std.basic_string* result = eix(u0, _Ptr, eid(ejg(_Ptr)));
		return result;
	}

	internal static unsafe void eiy(std._String_val._Bxty* u0)
	{
	}

	/// <summary>
	/// The string either keeps its characters inline at its own address or stores a heap pointer in
	/// its first 8 bytes, and ejd decides which. If ejd is false, the object's own address is
	/// returned as the data pointer. If true, the stored pointer is read and passed through ejm
	/// unchanged.
	/// </summary>
	internal static unsafe char* eiz(std._String_val* u0)
	{
		char* ptr = (char*)u0;
		if (ejd(u0))
		{
			ptr = ejm((char*)(*(long*)u0));
		}
		char* result = ptr;
		return result;
	}

	/// <summary>
	/// Same inline-or-heap choice as eiz, reached through a separate entry point.
	/// </summary>
	internal static unsafe char* hyt(std._String_val* _Val)
	{
		char* ptr = (char*)_Val;
		if (ejd(_Val))
		{
			ptr = ejm((char*)(*(long*)_Val));
		}
		char* result = ptr;
		return result;
	}

	/// <summary>
	/// Returns a pointer to the larger of the two values, compared as unsigned. On a tie, for
	/// example 5 and 5, it returns _Left.
	/// </summary>
	internal static unsafe ulong* eja(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Left) < (ulong)(*(long*)_Right))
		{
			result = _Right;
		}
		else
		{
			result = (ulong*)_Left;
		}
		return result;
	}

	internal static unsafe std._String_alloc* ejb(std._String_pair* u0)
	{
		std._String_alloc* u = (std._String_alloc*)u0;
		return (std._String_alloc*)u;
	}

	/// <summary>
	/// Sizes are in characters, so _Count is doubled to get bytes, matching the doubling done by
	/// ejz at allocation.
	/// </summary>
	internal static unsafe void eje(std._String_alloc* u0, char* _Ptr, ulong _Count)
	{
		ejn((void*)_Ptr, _Count * 2ul);
	}

	internal static unsafe void ejf(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	internal static unsafe ulong ejg(char* _First)
	{
		ulong result = wcslen(_First);
		return result;
	}

	/// <summary>
	/// Uses memmove, so the source and destination ranges may overlap. eji below uses memcpy and
	/// needs ranges that don't overlap. In both, _Count is in 2-byte characters.
	/// </summary>
	internal static unsafe char* ejh(char* _First1, char* _First2, ulong _Count)
	{
		memmove(_First1, _First2, _Count * 2ul);
		char* result = _First1;
		return result;
	}

	internal static unsafe char* eji(char* _First1, char* _First2, ulong _Count)
	{
		memcpy(_First1, _First2, _Count * 2ul);
		char* result = _First1;
		return result;
	}

	/// <summary>
	/// Initializes the allocator part and then the value part, both at the same address, and
	/// returns that address.
	/// </summary>
	internal static unsafe std._String_pair* ejj(std._String_pair* u0, std._Zero_then_variadic_args_t u1)
	{
		ejt((std._String_alloc*)u0);
		ejr((std._String_val*)u0);
		return u0;
	}

	internal static unsafe void ejk(char** _Obj)
	{
	}

	internal static unsafe char* ejm(char* _Ptr)
	{
		char* result = _Ptr;
		return result;
	}

	/// <summary>
	/// Converts the character count to bytes through ejz, which checks for overflow, then allocates
	/// through ejy.
	/// </summary>
	internal static unsafe char* ejs(std._String_alloc* u0, ulong _Count)
	{
		char* result = (char*)ejy(ejz(_Count));
		return result;
	}

	internal static unsafe std._String_alloc* ejt(std._String_alloc* u0)
	{
		return u0;
	}

	internal static unsafe std._String_alloc* hys(std.basic_string* u0)
	{
		std._String_alloc* result = hyu((std._String_pair*)u0);
		return result;
	}

	internal static unsafe std._String_val._Bxty* eju(std._String_val._Bxty* u0)
	{
		return u0;
	}

	/// <summary>
	/// Reports long.MaxValue as the size limit whatever allocator is passed.
	/// </summary>
	internal static unsafe ulong ejv(std._String_alloc* A_0)
	{
		ulong value = long.MaxValue;
		return value;
	}

	internal static unsafe std._String_alloc* hyu(std._String_pair* u0)
	{
		std._String_alloc* u = (std._String_alloc*)u0;
		return (std._String_alloc*)u;
	}

	/// <summary>
	/// Builds a char* in the slot _Obj by copying the 8-byte pointer value stored at u1.
	/// </summary>
	internal static unsafe void ejw(char** _Obj, char** u1)
	{
		*(long*)@new(8uL, ekb(eka(_Obj))) = *(long*)ekc(u1);
	}

	/// <summary>
	/// Returns a pointer to the smaller value, compared as unsigned. On a tie it returns _Left.
	/// </summary>
	internal static unsafe ulong* ejx(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Right) < (ulong)(*(long*)_Left))
		{
			result = _Right;
		}
		else
		{
			result = (ulong*)_Left;
		}
		return result;
	}

	/// <summary>
	/// Requests of 4096 bytes or more go to ekd and smaller nonzero ones to eib. For example, 5000
	/// goes to ekd and 100 goes to eib. A zero-byte request returns null without allocating, so
	/// callers must accept null for an empty request.
	/// </summary>
	internal static unsafe void* ejy(ulong _Bytes)
	{
		void* result;
		if (_Bytes >= 4096uL)
		{
			result = ekd(_Bytes);
		}
		else
		{
			result = ((_Bytes != 0L) ? eib(_Bytes) : null);
		}
		return result;
	}

	/// <summary>
	/// Rejects counts above long.MaxValue, because doubling a larger value would not fit in 64
	/// bits. For example, 10 characters give 20 bytes.
	/// </summary>
	internal static ulong ejz(ulong _Count)
	{
		ulong result;
		if (_Count > long.MaxValue)
		{
			eia();
		}
		result = _Count * 2L;
		return result;
	}

	internal static unsafe char** eka(char** _Val)
	{
		char** value = _Val;
		return value;
	}

	internal static unsafe void* ekb(char** _It)
	{
		void* result = (void*)_It;
		return result;
	}

	internal static unsafe char** ekc(char** _Arg)
	{
		char** value = _Arg;
		return value;
	}

	internal static unsafe void ekf(std.bad_cast* u0)
	{
		ehl((std.exception*)u0);
	}

	internal static unsafe void ekj(std.bad_weak_ptr* u0)
	{
		ehl((std.exception*)u0);
	}

	/// <summary>
	/// Takes ownership of the buffer: it reads the stored pointer, zeroes the slot and returns the
	/// pointer. After this the buffer no longer holds it, so ekp on the same buffer passes zero to
	/// gez.
	/// </summary>
	internal static unsafe sbyte* ekn(msclr.interop.details.char_buffer* u0)
	{
		sbyte* ptr4;
		sbyte* ptr2 = (sbyte*)(*(long*)u0);
		*(long*)u0 = 0L;
		ptr4 = ptr2;
		return ptr4;
	}

	/// <summary>
	/// Reads the stored pointer without clearing it, so the buffer keeps ownership.
	/// </summary>
	internal static unsafe sbyte* eko(msclr.interop.details.char_buffer* u0)
	{
		sbyte* result = (sbyte*)(*(long*)u0);
		return result;
	}

	internal static unsafe void ekp(msclr.interop.details.char_buffer* u0)
	{
		gez(*(long*)u0);
	}

	/// <summary>
	/// Allocates _size through gfv and stores the pointer in the buffer's first 8 bytes.
	/// </summary>
	internal static unsafe msclr.interop.details.char_buffer* ekq(msclr.interop.details.char_buffer* u0, ulong _size)
	{
		sbyte* num = (sbyte*)gfv(_size);
		*(long*)u0 = (long)num;
		return u0;
	}

	/// <summary>
	/// Runs gga, then frees 16 bytes only when bit 0 of A_1 is set. A_1 = 1 cleans up and frees,
	/// while A_1 = 0 only cleans up. The returned pointer is dangling once it has been freed.
	/// </summary>
	internal static unsafe void* ekr(CGmModel* u0, uint A_1)
	{
		gga(u0);
		if ((A_1 & 1) != 0)
		{
			delete(u0, 16uL);
		}
		void* result = u0;
		return result;
	}

	/// <summary>
	/// Same flag rule as ekr, with ggg as the cleanup and a 72-byte release.
	/// </summary>
	internal static unsafe void* eks(CMcSymbolModel* u0, uint A_1)
	{
		ggg(u0);
		if ((A_1 & 1) != 0)
		{
			delete(u0, 72uL);
		}
		void* result = u0;
		return result;
	}

	internal static unsafe void ekv(std.connection_point_tree* u0)
	{
		ekx(u0);
	}

	internal static unsafe std.connection_point_allocator* eky(std.connection_point_tree* u0)
	{
		std.connection_point_allocator* result = elb((std.connection_point_tree_pair*)u0);
		return result;
	}

	/// <summary>
	/// Passes the range and the tree's allocator to elc. elc has an empty body, so no per-element
	/// work takes place.
	/// </summary>
	internal static unsafe void ekz(std.connection_point_tree* u0, qmd_connectionpoint* _First, qmd_connectionpoint* _Last)
	{
		elc(_First, _Last, eky(u0));
	}

	/// <summary>
	/// Frees _Count connection points at 164 bytes each.
	/// </summary>
	internal static unsafe void ela(std.connection_point_allocator* u0, qmd_connectionpoint* _Ptr, ulong _Count)
	{
		ejn(_Ptr, _Count * 164uL);
	}

	internal static unsafe std.connection_point_allocator* elb(std.connection_point_tree_pair* u0)
	{
		std.connection_point_allocator* u = (std.connection_point_allocator*)u0;
		return (std.connection_point_allocator*)u;
	}

	internal static unsafe void elc(qmd_connectionpoint* _First, qmd_connectionpoint* _Last, std.connection_point_allocator* _Al)
	{
	}

	/// <summary>
	/// Builds an arc that shares the source arc's center, at radius Radius + offsetPostvNegtv. It
	/// projects the start point, the end point and the given point radially onto the new radius.
	/// Arc.Create receives the end-derived point first, the start-derived point second and the
	/// interior point third. The interior point fixes which side of the circle the new arc covers.
	/// </summary>
	internal static unsafe Arc eld(Autodesk.Revit.ApplicationServices.Application m_revit, Arc sourceArc, XYZ pntOnSourceArc, double offsetPostvNegtv, int* iErr)
	{
		checked
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XYZ xYZ3 = null;
			Arc arc = null;
			Arc result = null;
			xYZ = new XYZ();
			xYZ2 = new XYZ();
			xYZ3 = new XYZ();
			XYZ xYZ5 = new XYZ();
			XYZ xYZ6 = new XYZ();
			XYZ xYZ7 = new XYZ();
			XYZ xYZ8 = new XYZ();
			double num = sourceArc.Radius + offsetPostvNegtv;
			Arc result2;
			// A resulting radius of zero or less is rejected: for example, radius 10 with offset
			// -10 gives 0. In that case *iErr becomes -1 and the source arc itself is returned.
			// The success path leaves *iErr as it was.
			if (num < 0.0 || num == 0.0)
			{
				*iErr = -1;
				result2 = sourceArc;
			}
			else
			{
				xYZ = sourceArc.Center;
				xYZ2 = ((Curve)sourceArc).GetEndPoint(0);
				xYZ3 = ((Curve)sourceArc).GetEndPoint(1);
				// Unit direction from the center to the start point, scaled by the new radius. For
				// example, center (0,0,0), start (10,0,0) and new radius 7 give (7,0,0).
				xYZ8 = xYZ2.Subtract(xYZ);
				xYZ8 = xYZ8.Divide(xYZ8.GetLength());
				xYZ5 = xYZ.Add(xYZ8.Multiply(num));
				xYZ8 = xYZ3.Subtract(xYZ);
				xYZ8 = xYZ8.Divide(xYZ8.GetLength());
				xYZ6 = xYZ.Add(xYZ8.Multiply(num));
				xYZ8 = pntOnSourceArc.Subtract(xYZ);
				xYZ8 = xYZ8.Divide(xYZ8.GetLength());
				xYZ7 = xYZ.Add(xYZ8.Multiply(num));
				arc = Arc.Create(xYZ6, xYZ5, xYZ7);
				result = arc;
				result2 = result;
			}
			return result2;
		}
	}

	/// <summary>
	/// Returns the point on the ray from the center through the chord midpoint, at distance
	/// radius/|cos(angle/2)|. For an arc under a half turn, this is where the tangents at the two
	/// ends meet. For example, radius 10 over a quarter turn gives 10/0.7071, about 14.14.
	/// </summary>
	internal static unsafe XYZ ele(Autodesk.Revit.ApplicationServices.Application m_revit, Arc sourceArc, int* iErr)
	{
		checked
		{
			XYZ xYZ = null;
			XYZ xYZ3 = null;
			XYZ xYZ5 = null;
			XYZ xYZ6 = null;
			XYZ xYZ7 = null;
			XYZ xYZ8 = null;
			xYZ = new XYZ();
			xYZ3 = new XYZ();
			xYZ5 = new XYZ();
			xYZ6 = new XYZ();
			xYZ7 = new XYZ();
			xYZ8 = new XYZ();
			double radius = sourceArc.Radius;
			// Central angle in radians, taken as arc length divided by radius.
			double value = ((Curve)sourceArc).Length / radius;
			xYZ = sourceArc.Center;
			double num4 = Math.Abs(radius / Math.Cos(value / 2.0));
			xYZ3 = ((Curve)sourceArc).GetEndPoint(0);
			xYZ5 = ((Curve)sourceArc).GetEndPoint(1);
			xYZ8 = xYZ5.Subtract(xYZ3);
			XYZ result;
			// A zero-length chord cannot give a direction, so the center is returned with *iErr =
			// -1.
			if (xYZ8.GetLength() == 0.0)
			{
				*iErr = -1;
				result = xYZ;
			}
			else
			{
				xYZ8 = xYZ8.Divide(xYZ8.GetLength());
				double num5 = xYZ3.DistanceTo(xYZ5);
				// Chord midpoint: the start point plus half the chord length along the unit chord
				// direction.
				xYZ7 = xYZ3.Add(xYZ8.Multiply(num5 / 2.0));
				xYZ8 = xYZ7.Subtract(xYZ);
				// For a half-circle the chord midpoint coincides with the center, so this second
				// check also returns the center with -1.
				if (xYZ8.GetLength() == 0.0)
				{
					*iErr = -1;
					result = xYZ;
				}
				else
				{
					xYZ8 = xYZ8.Divide(xYZ8.GetLength());
					xYZ6 = xYZ.Add(xYZ8.Multiply(num4));
					*iErr = 0;
					result = xYZ6;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Intersects an unbound line through the ellipse center along _dir with the ellipse and takes
	/// the smallest U parameter among the hits. The ellipse is then bounded from 0 to that value.
	/// num2 starts at 2π, so if no hit lies below it the bounds span a full turn. For example, hits
	/// at U = 1.2 and 4.34 give the bounds [0, 1.2].
	/// </summary>
	internal static Ellipse elf(Ellipse _ellipse, Autodesk.Revit.ApplicationServices.Application _rvtApp, XYZ _dir)
	{
		checked
		{
			double num = 0.0;
			double num2 = 6.2831853071795862;
			Line line = null;
			IntersectionResultArray intersectionResultArray = null;
			IEnumerator enumerator = null;
			IntersectionResult intersectionResult = null;
			line = Line.CreateUnbound(_ellipse.Center, _dir);
			intersectionResultArray = null;
			((Curve)_ellipse).Intersect((Curve)line, out intersectionResultArray);
			enumerator = ((IEnumerable)intersectionResultArray).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					intersectionResult = (IntersectionResult)enumerator.Current;
					double num4 = intersectionResult.UVPoint.U;
					if (num4 < num2)
					{
						num2 = num4;
					}
				}
			}
			finally
			{
				// Disposes the enumerator when it supports IDisposable, including when the loop
				// throws.
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			((Curve)_ellipse).MakeBound(num, num2);
			// The input ellipse object was bounded in place and is returned as the same reference.
			Ellipse result = _ellipse;
			return result;
		}
	}

	/// <summary>
	/// Same flag rule as ekr, with erm as the cleanup and a 672-byte release.
	/// </summary>
	internal static unsafe void* elg(CReadQmd* u0, uint A_1)
	{
		erm(u0);
		if ((A_1 & 1) != 0)
		{
			delete(u0, 672uL);
		}
		void* result = u0;
		return result;
	}

	/// <summary>
	/// The vector's first 8 bytes hold the element base address, and element _Pos lies at base +
	/// _Pos × 278. For example, _Pos 2 is 556 bytes in. There is no bounds check.
	/// </summary>
	internal static unsafe qmd_polyface* emb(std.polyface_vector* u0, ulong _Pos)
	{
		std.polyface_vector_val* vectorVal = (std.polyface_vector_val*)u0;
		qmd_polyface* result = (qmd_polyface*)(*(long*)vectorVal + (long)(_Pos * 278ul));
		return result;
	}

	internal static unsafe void emj(std.point_vector* u0)
	{
		enl(u0);
	}

	/// <summary>
	/// Calls enl only when the held pointer is nonzero. The pointer itself is neither cleared nor
	/// freed here.
	/// </summary>
	internal static unsafe void eml(std.point_vector_unique_ptr* u0)
	{
		if (*(long*)u0 != 0)
		{
			enl((std.point_vector*)(*(long*)u0));
		}
	}

	internal static unsafe std.point_allocator* enj(std.point_vector* u0)
	{
		std.point_allocator* result = eno((std.point_vector_pair*)u0);
		return result;
	}

	internal static unsafe std.point_allocator* enn(std.point_allocator* u0, std.point_allocator* _Al)
	{
		std.point_allocator* result = u0;
		return result;
	}

	internal static unsafe std.point_allocator* eno(std.point_vector_pair* u0)
	{
		std.point_allocator* u = (std.point_allocator*)u0;
		return (std.point_allocator*)u;
	}

	internal static unsafe std.point_allocator* hyz(std.point_vector* u0)
	{
		std.point_vector_pair* u = (std.point_vector_pair*)u0;
		std.point_allocator* result = hza(u);
		return result;
	}

	/// <summary>
	/// Passes the range and the vector's allocator to enu, whose body is empty.
	/// </summary>
	internal static unsafe void enp(std.point_vector* u0, qmd_point* _First, qmd_point* _Last)
	{
		enu(_First, _Last, hyz(u0));
	}

	/// <summary>
	/// Converts the point count to bytes through env, with its overflow check, then allocates
	/// through ejy.
	/// </summary>
	internal static unsafe qmd_point* enq(std.point_allocator* u0, ulong _Count)
	{
		qmd_point* result = (qmd_point*)ejy(env(_Count));
		return result;
	}

	/// <summary>
	/// Frees _Count × 24 bytes, the same product env uses when allocating.
	/// </summary>
	internal static unsafe void enr(std.point_allocator* u0, qmd_point* _Ptr, ulong _Count)
	{
		ejn(_Ptr, _Count * 24uL);
	}

	internal static unsafe std.point_allocator* hza(std.point_vector_pair* u0)
	{
		std.point_allocator* u = (std.point_allocator*)u0;
		return (std.point_allocator*)u;
	}

	/// <summary>
	/// Runs enx on the given allocator, then initializes the value part, and returns u0.
	/// </summary>
	internal static unsafe std.point_vector_pair* ens(std.point_vector_pair* u0, std._One_then_variadic_args_t u1, std.point_allocator* _Val1)
	{
		enx(_Val1);
		enw((std.point_vector_val*)u0);
		return u0;
	}

	internal static unsafe qmd_point* ent(std.point_vector* u0, qmd_point* _First, qmd_point* _Last, qmd_point* _Dest)
	{
		qmd_point* result = eny(_First, _Last, _Dest, hyz(u0));
		return result;
	}

	internal static unsafe void enu(qmd_point* _First, qmd_point* _Last, std.point_allocator* _Al)
	{
	}

	/// <summary>
	/// The limit keeps _Count × 24 within 64 bits, and larger counts go to eia. For example, 3
	/// points give 72 bytes.
	/// </summary>
	internal static ulong env(ulong _Count)
	{
		ulong result;
		if (_Count > 768614336404564650uL)
		{
			eia();
		}
		result = _Count * 24L;
		return result;
	}

	internal static unsafe std.point_allocator* enx(std.point_allocator* _Arg)
	{
		std.point_allocator* value = _Arg;
		return value;
	}

	/// <summary>
	/// Reads the raw element pointer out of an iterator slot.
	/// </summary>
	internal static unsafe qmd_point* enz(qmd_point** _It)
	{
		qmd_point* result = (qmd_point*)(*(long*)_It);
		return result;
	}

	internal static unsafe qmd_point* eoa(qmd_point* _Ptr)
	{
		qmd_point* result = _Ptr;
		return result;
	}

	internal static unsafe void eoc(std._Container_base0* u0, std._Container_base0* A_1)
	{
	}

	internal static unsafe void eod(std._Container_base0* u0, std._Fake_allocator* A_1)
	{
	}

	/// <summary>
	/// Runs ekx on u0 first, then the allocator step, then hands both value parts to eoh. The
	/// allocator step does nothing beyond eon returning its argument.
	/// </summary>
	internal static unsafe void eog(std.connection_point_tree* u0, std.connection_point_tree* _Right, std._Equal_allocators u2)
	{
		ekx(u0);
		eok(eky(u0), eky(_Right));
		eoh((std.connection_point_tree_val*)u0, (std.connection_point_tree_val*)_Right);
	}

	internal static unsafe std.connection_point_tree* eoi(std.connection_point_tree* _Val)
	{
		std.connection_point_tree* value = _Val;
		return value;
	}

	internal static unsafe std.connection_point_tree_pair* eoj(std.connection_point_tree_pair* u0, std._Zero_then_variadic_args_t u1)
	{
		eom((std.connection_point_allocator*)u0);
		eol((std.connection_point_tree_val*)u0);
		return u0;
	}

	/// <summary>
	/// Only evaluates eon on _Right, which returns its argument unchanged, so no state changes
	/// here.
	/// </summary>
	internal static unsafe void eok(std.connection_point_allocator* _Left, std.connection_point_allocator* _Right)
	{
		eon(_Right);
	}

	internal static unsafe std.connection_point_allocator* eom(std.connection_point_allocator* u0)
	{
		return u0;
	}

	internal static unsafe std.connection_point_allocator* eon(std.connection_point_allocator* _Arg)
	{
		std.connection_point_allocator* value = _Arg;
		return value;
	}

	/// <summary>
	/// Same flag rule as ekr, with gma as the cleanup and a 16-byte release.
	/// </summary>
	internal static unsafe void* eoo(CFloatArray* u0, uint A_1)
	{
		gma(u0);
		if ((A_1 & 1) != 0)
		{
			delete(u0, 16uL);
		}
		void* result = u0;
		return result;
	}

	/// <summary>
	/// Element _Pos lies at base + _Pos × 4; for example, _Pos 3 is 12 bytes in. There is no bounds
	/// check.
	/// </summary>
	internal static unsafe int* eop(std.int_vector* u0, ulong _Pos)
	{
		std.int_vector_val* vectorVal = (std.int_vector_val*)u0;
		int* result = (int*)(*(long*)vectorVal + (long)(_Pos * 4ul));
		return result;
	}

	internal static unsafe void eoq(std.int_vector* u0, int* _Val)
	{
		eor(u0, epp(_Val));
	}

	internal static unsafe void eot(std.int_vector* u0)
	{
		epf(u0);
	}

	/// <summary>
	/// Elements are 8-byte pointers, so element _Pos lies at base + _Pos × 8.
	/// </summary>
	internal static unsafe CQmrProfilePoint** eov(std.profile_point_vector* u0, ulong _Pos)
	{
		std.profile_point_vector_val* vectorVal = (std.profile_point_vector_val*)u0;
		CQmrProfilePoint** result = (CQmrProfilePoint**)(*(long*)vectorVal + (long)(_Pos * 8ul));
		return result;
	}

	internal static unsafe void eoy(std.profile_point_vector* u0, CQmrProfilePoint** _Val)
	{
		eoz(u0, _Val);
	}

	internal static unsafe void epb(std.profile_point_vector* u0)
	{
		epi(u0);
	}

	internal static unsafe std.int_allocator* epd(std.int_vector* u0)
	{
		std.int_allocator* result = epk((std.int_vector_pair*)u0);
		return result;
	}

	internal static unsafe void epe(std.int_vector* u0, int* _First, int* _Last)
	{
	}

	internal static unsafe std.profile_point_allocator* epg(std.profile_point_vector* u0)
	{
		std.profile_point_allocator* result = epn((std.profile_point_vector_pair*)u0);
		return result;
	}

	internal static unsafe void eph(std.profile_point_vector* u0, CQmrProfilePoint** _First, CQmrProfilePoint** _Last)
	{
	}

	internal static unsafe void epj(std.profile_point_vector* u0, CQmrProfilePoint** _First, CQmrProfilePoint** _Last)
	{
		eqa(_First, _Last, epg(u0));
	}

	internal static unsafe std.int_allocator* epk(std.int_vector_pair* u0)
	{
		std.int_allocator* u = (std.int_allocator*)u0;
		return (std.int_allocator*)u;
	}

	internal static unsafe void epl(std.int_vector* u0, int* _First, int* _Last)
	{
		eqb(_First, _Last, epd(u0));
	}

	/// <summary>
	/// Frees _Count × 4 bytes, the same product erc uses at allocation.
	/// </summary>
	internal static unsafe void epm(std.int_allocator* u0, int* _Ptr, ulong _Count)
	{
		ejn(_Ptr, _Count * 4uL);
	}

	internal static unsafe std.profile_point_allocator* epn(std.profile_point_vector_pair* u0)
	{
		std.profile_point_allocator* u = (std.profile_point_allocator*)u0;
		return (std.profile_point_allocator*)u;
	}

	/// <summary>
	/// Frees _Count × 8 bytes, the same product erf uses at allocation.
	/// </summary>
	internal static unsafe void epo(std.profile_point_allocator* u0, CQmrProfilePoint** _Ptr, ulong _Count)
	{
		ejn(_Ptr, _Count * 8uL);
	}

	internal static unsafe int* epp(int* _Arg)
	{
		int* value = _Arg;
		return value;
	}

	internal static unsafe int* epq(int* _Arg)
	{
		int* result = _Arg;
		return result;
	}

	internal static unsafe int* epr(int* _Ptr)
	{
		int* value = _Ptr;
		return value;
	}

	/// <summary>
	/// Builds an int at _Ptr by copying *u2.
	/// </summary>
	internal static unsafe void eps(std.int_allocator* u0, int* _Ptr, int* u2)
	{
		*(int*)@new(4uL, _Ptr) = *epq(u2);
	}

	internal static unsafe std.int_vector_pair* epu(std.int_vector_pair* u0, std._Zero_then_variadic_args_t u1)
	{
		eqk((std.int_allocator*)u0);
		eqc((std.int_vector_val*)u0);
		return u0;
	}

	internal static unsafe CQmrProfilePoint** epv(CQmrProfilePoint** _Arg)
	{
		CQmrProfilePoint** value = _Arg;
		return value;
	}

	internal static unsafe CQmrProfilePoint** epw(CQmrProfilePoint** _Ptr)
	{
		CQmrProfilePoint** result = _Ptr;
		return result;
	}

	/// <summary>
	/// Builds an 8-byte pointer at _Ptr by copying the value stored at u2.
	/// </summary>
	internal static unsafe void epx(std.profile_point_allocator* u0, CQmrProfilePoint** _Ptr, CQmrProfilePoint** u2)
	{
		*(long*)@new(8uL, _Ptr) = *(long*)epv(u2);
	}

	internal static unsafe std.profile_point_vector_pair* epz(std.profile_point_vector_pair* u0, std._Zero_then_variadic_args_t u1)
	{
		eqt((std.profile_point_allocator*)u0);
		eql((std.profile_point_vector_val*)u0);
		return u0;
	}

	internal static unsafe void eqa(CQmrProfilePoint** _First, CQmrProfilePoint** _Last, std.profile_point_allocator* _Al)
	{
	}

	internal static unsafe void eqb(int* _First, int* _Last, std.int_allocator* _Al)
	{
	}

	/// <summary>
	/// Growth size: num comes from eqv and the cap num2 from eqi. If adding half of num would pass
	/// the cap, the cap is returned. Otherwise the result is the larger of num × 1.5 and _Newsize.
	/// For example, num 10, cap 100 and _Newsize 11 give 15, while _Newsize 20 gives 20. num 80
	/// gives 100, since 80 &gt; 100 − 40. Writing the test as num2 − num/2 avoids overflowing the
	/// sum.
	/// </summary>
	internal static unsafe ulong eqf(std.int_vector* u0, ulong _Newsize)
	{
		ulong result;
		ulong num = eqv(u0);
		ulong num2 = eqi(u0);
		if (num > num2 - num / 2L)
		{
			result = num2;
		}
		else
		{
			ulong num3 = checked(num + num / 2L);
			result = ((num3 >= _Newsize) ? num3 : _Newsize);
		}
		return result;
	}

	internal static unsafe int* eqh(std.int_vector* u0, int* _First, int* _Last, int* _Dest)
	{
		int* result = era(_First, _Last, _Dest, epd(u0));
		return result;
	}

	/// <summary>
	/// Converts the int count to bytes through erc, then allocates through ejy.
	/// </summary>
	internal static unsafe int* eqj(std.int_allocator* u0, ulong _Count)
	{
		int* result = (int*)ejy(erc(_Count));
		return result;
	}

	internal static unsafe std.int_allocator* eqk(std.int_allocator* u0)
	{
		return u0;
	}

	/// <summary>
	/// Same growth rule as eqf, with eqy for the current value and eqr for the cap.
	/// </summary>
	internal static unsafe ulong eqo(std.profile_point_vector* u0, ulong _Newsize)
	{
		ulong result;
		ulong num = eqy(u0);
		ulong num2 = eqr(u0);
		if (num > num2 - num / 2L)
		{
			result = num2;
		}
		else
		{
			ulong num3 = checked(num + num / 2L);
			result = ((num3 >= _Newsize) ? num3 : _Newsize);
		}
		return result;
	}

	internal static unsafe CQmrProfilePoint** eqq(std.profile_point_vector* u0, CQmrProfilePoint** _First, CQmrProfilePoint** _Last, CQmrProfilePoint** _Dest)
	{
		CQmrProfilePoint** result = erd(_First, _Last, _Dest, epg(u0));
		return result;
	}

	/// <summary>
	/// Converts the pointer count to bytes through erf, then allocates through ejy.
	/// </summary>
	internal static unsafe CQmrProfilePoint** eqs(std.profile_point_allocator* u0, ulong _Count)
	{
		CQmrProfilePoint** result = (CQmrProfilePoint**)ejy(erf(_Count));
		return result;
	}

	internal static unsafe std.profile_point_allocator* eqt(std.profile_point_allocator* u0)
	{
		return u0;
	}

	internal static unsafe std.int_allocator* hzb(std.int_vector* u0)
	{
		std.int_allocator* result = hzd((std.int_vector_pair*)u0);
		return result;
	}

	/// <summary>
	/// Same copy as eqh, except that era's returned pointer is discarded.
	/// </summary>
	internal static unsafe void equ(std.int_vector* u0, int* _First, int* _Last, int* _Dest, std.pointer_iterator_tag __unnamed003)
	{
		era(_First, _Last, _Dest, epd(u0));
	}

	/// <summary>
	/// Returns the same limit that erc checks against, so any count up to this value passes erc.
	/// </summary>
	internal static unsafe ulong eqw(std.int_allocator* @this)
	{
		ulong value = 4611686018427387903uL;
		return value;
	}

	internal static unsafe std.profile_point_allocator* hzc(std.profile_point_vector* u0)
	{
		std.profile_point_allocator* result = hze((std.profile_point_vector_pair*)u0);
		return result;
	}

	internal static unsafe void eqx(std.profile_point_vector* u0, CQmrProfilePoint** _First, CQmrProfilePoint** _Last, CQmrProfilePoint** _Dest, std.pointer_iterator_tag __unnamed003)
	{
		erd(_First, _Last, _Dest, epg(u0));
	}

	/// <summary>
	/// Returns the same limit that erf checks against.
	/// </summary>
	internal static unsafe ulong eqz(std.profile_point_allocator* @this)
	{
		ulong value = 2305843009213693951uL;
		return value;
	}

	internal static unsafe std.int_allocator* hzd(std.int_vector_pair* u0)
	{
		std.int_allocator* value = (std.int_allocator*)u0;
		return value;
	}

	internal static unsafe std.profile_point_allocator* hze(std.profile_point_vector_pair* u0)
	{
		std.profile_point_allocator* value = (std.profile_point_allocator*)u0;
		return value;
	}

	internal static unsafe int* erb(int** _It)
	{
		int* result = (int*)(*(long*)_It);
		return result;
	}

	/// <summary>
	/// The limit keeps _Count × 4 within 64 bits; for example, 5 ints give 20 bytes.
	/// </summary>
	internal static ulong erc(ulong _Count)
	{
		ulong result;
		if (_Count > 4611686018427387903uL)
		{
			eia();
		}
		result = _Count * 4L;
		return result;
	}

	internal static unsafe CQmrProfilePoint** ere(CQmrProfilePoint*** _It)
	{
		CQmrProfilePoint** result = (CQmrProfilePoint**)(*(long*)_It);
		return result;
	}

	/// <summary>
	/// The limit keeps _Count × 8 within 64 bits; for example, 3 pointers give 24 bytes.
	/// </summary>
	internal static ulong erf(ulong _Count)
	{
		ulong result;
		if (_Count > 2305843009213693951uL)
		{
			eia();
		}
		result = _Count * 8L;
		return result;
	}

	/// <summary>
	/// Same flag rule as ekr, with gru as the cleanup and a 30-byte release.
	/// </summary>
	internal static unsafe void* eri(CQmrMaterial* u0, uint A_1)
	{
		gru(u0);
		if ((A_1 & 1) != 0)
		{
			delete(u0, 30uL);
		}
		void* result = u0;
		return result;
	}

	/// <summary>
	/// Converts radians to degrees: π gives 180, and 1 gives about 57.2958.
	/// </summary>
	internal static double erj(double _X)
	{
		double result = 57.29577951308232 * _X;
		return result;
	}

	internal static double abs(double _Xx)
	{
		double result = fabs(_Xx);
		return result;
	}

	internal static unsafe void erk(std._Iterator_base0* u0, void* A_1)
	{
	}

	/// <summary>
	/// Thin forwarders for the elliptical arc, circle and circular arc vectors: each add call
	/// passes its value straight on, and each single-argument call hands the vector to its cleanup
	/// routine.
	/// </summary>
	internal static unsafe void esq(std.elliptical_arc_vector* u0, qmd_elliptical_arc* _Val)
	{
		esr(u0, _Val);
	}

	internal static unsafe void est(std.elliptical_arc_vector* u0)
	{
		exn(u0);
	}

	internal static unsafe void esv(std.circle_vector* u0, qmd_circle* _Val)
	{
		esw(u0, _Val);
	}

	internal static unsafe void esy(std.circle_vector* u0)
	{
		exq(u0);
	}

	internal static unsafe void eta(std.circular_arc_vector* u0, qmd_circular_arc* _Val)
	{
		etb(u0, _Val);
	}

	internal static unsafe void etd(std.circular_arc_vector* u0)
	{
		ext(u0);
	}
}
