// Stand-in for the MSVC C++ standard library code that the decompiled mixed-mode code calls: the
// std::exception destructor, the length error, std::wstring assign/append, std::vector storage and
// std::map head and erase, on the layouts of Std.cs; memory comes from Crt.
using System;

namespace std
{
    public static unsafe class Stl
    {
        // std::exception destructor: frees the message it owns.
        public static void ExceptionDestroy(exception* e)
        {
            if (e->_DoFree != 0 && e->_What != null)
            {
                Crt.delete(e->_What);
            }
            e->_What = null;
            e->_DoFree = 0;
        }

        // Length error of a container that would grow past its maximum size.
        public static void LengthError()
        {
            throw new OverflowException("vector too long");
        }

        // The string keeps its chars on the heap once it needs more than 7 and the terminator.
        public static bool StringIsLarge(_String_val* v) { return v->_Myres > 7; }

        public static void StringTidy(_String_val* v)
        {
            v->_Mysize = 0;
            v->_Myres = 7;
            *(char*)&v->_Bx = '\0';
        }

        public static char* StringChars(_String_val* v)
        {
            return StringIsLarge(v) ? v->_Bx._Ptr : (char*)&v->_Bx;
        }

        private static char* StringReserve(_String_val* v, ulong count)
        {
            if (count > v->_Myres)
            {
                ulong capacity = count | 7;
                char* chars = (char*)Crt.@new((capacity + 1) * 2);
                Crt.memcpy(chars, StringChars(v), (v->_Mysize + 1) * 2);
                if (StringIsLarge(v))
                {
                    Crt.delete(v->_Bx._Ptr);
                }
                v->_Bx._Ptr = chars;
                v->_Myres = capacity;
            }
            return StringChars(v);
        }

        public static basic_string* StringAssign(basic_string* s, char* ptr, ulong count)
        {
            _String_val* v = (_String_val*)s;
            char* chars = StringReserve(v, count);
            Crt.memmove(chars, ptr, count * 2);
            chars[count] = '\0';
            v->_Mysize = count;
            return s;
        }

        public static basic_string* StringAppend(basic_string* s, char* ptr, ulong count)
        {
            _String_val* v = (_String_val*)s;
            ulong size = v->_Mysize;
            char* chars = StringReserve(v, size + count);
            Crt.memmove(chars + size, ptr, count * 2);
            chars[size + count] = '\0';
            v->_Mysize = size + count;
            return s;
        }

        public static void VectorInit(void* vec)
        {
            byte** v = (byte**)vec;
            v[0] = v[1] = v[2] = null;
        }

        public static void VectorTidy(void* vec)
        {
            byte** v = (byte**)vec;
            if (v[0] != null)
            {
                Crt.delete(v[0]);
            }
            VectorInit(vec);
        }

        public static void VectorPush(void* vec, void* val, ulong size)
        {
            byte** v = (byte**)vec;
            if (v[1] == v[2])
            {
                ulong count = (ulong)(v[1] - v[0]) / size;
                ulong capacity = count == 0 ? 1 : count + count / 2 + 1;
                byte* items = (byte*)Crt.@new(capacity * size);
                if (count > 0)
                {
                    Crt.memmove(items, v[0], count * size);
                    Crt.delete(v[0]);
                }
                v[0] = items;
                v[1] = items + count * size;
                v[2] = items + capacity * size;
            }
            Crt.memcpy(v[1], val, size);
            v[1] += size;
        }

        public static ulong VectorCapacity(void* vec, ulong size)
        {
            byte** v = (byte**)vec;
            return (ulong)(v[2] - v[0]) / size;
        }

        public static void* UninitializedMove(void* first, void* last, void* dest)
        {
            ulong bytes = (ulong)((byte*)last - (byte*)first);
            Crt.memmove(dest, first, bytes);
            return (byte*)dest + bytes;
        }

        // Tree nodes: left, parent, right, colour, is-nil, then the value at 32.
        private static void TreeErase(byte* node)
        {
            while (node != null && node[25] == 0)
            {
                TreeErase(*(byte**)(node + 16));
                byte* left = *(byte**)node;
                Crt.delete(node);
                node = left;
            }
        }

        // Erases every node; the head stays, linked to itself.
        public static void TreeClear(connection_point_tree_val* v)
        {
            byte* head = (byte*)v->_Myhead;
            if (head == null)
            {
                return;
            }
            TreeErase(*(byte**)(head + 8));
            *(byte**)head = *(byte**)(head + 8) = *(byte**)(head + 16) = head;
            v->_Mysize = 0;
        }

        // Creates the head of an empty tree whose values take valueSize bytes.
        public static void TreeInit(connection_point_tree_val* v, ulong valueSize)
        {
            byte* head = (byte*)Crt.@new(32 + valueSize);
            *(byte**)head = *(byte**)(head + 8) = *(byte**)(head + 16) = head;
            head[24] = 1;
            head[25] = 1;
            v->_Myhead = head;
            v->_Mysize = 0;
        }
    }
}
