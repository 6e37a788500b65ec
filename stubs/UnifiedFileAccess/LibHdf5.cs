// Stand-in support for the maker's native UnifiedFileAccess.dll and Hdf5Ultrasound.dll: the small part
// of the HDF5 C library (Debian's libhdf5-103-1, 1.10 series) that the two stand-ins hand their storage
// to, with helpers for the groups, datasets, strings and attributes they keep, and the handle tables and
// config builders both stand-ins hand out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5
{
    /// <summary>
    /// Thin P/Invoke bindings to the HDF5 C library, plus helpers that work on slash-separated
    /// paths inside an open file id. The static constructor runs before any member is used. It
    /// opens the library, turns off its automatic error printing and reads the predefined type and
    /// property-class ids from the library's global variables. Datasets are always chunked with
    /// unlimited maximum dimensions. Strings and attributes are fixed-size, null-padded UTF-8
    /// scalars whose padding is trimmed on read. Check throws on a negative result, while the open
    /// and read helpers return -1, null or false instead. HandleTable hands out handles counting up
    /// from 1 under a lock, FileTable maps them to file ids, and ConfigBuilder grows its list as
    /// config ids are named.
    /// </summary>
    internal static class LibHdf5
    {
        private const string Lib = "libhdf5_serial.so.103";

        internal const long H5P_DEFAULT = 0;
        internal const long H5S_ALL = 0;
        internal const uint H5F_ACC_RDONLY = 0x0000;
        internal const uint H5F_ACC_RDWR = 0x0001;
        internal const uint H5F_ACC_TRUNC = 0x0002;
        internal const uint H5F_ACC_EXCL = 0x0004;
        internal const int H5S_SCALAR = 0;
        internal const int H5S_SELECT_SET = 0;
        internal const ulong H5S_UNLIMITED = ulong.MaxValue;
        internal const int H5T_STRING = 3;
        internal const int H5T_OPAQUE = 5;
        internal const int H5T_CSET_UTF8 = 1;
        internal const int H5T_STR_NULLPAD = 1;
        internal const int H5F_SCOPE_GLOBAL = 1;

        [DllImport(Lib)] internal static extern int H5open();
        [DllImport(Lib)] internal static extern int H5Eset_auto2(long estackId, IntPtr func, IntPtr clientData);

        [DllImport(Lib)] internal static extern long H5Fcreate(string name, uint flags, long fcpl, long fapl);
        [DllImport(Lib)] internal static extern long H5Fopen(string name, uint flags, long fapl);
        [DllImport(Lib)] internal static extern int H5Fclose(long file);
        [DllImport(Lib)] internal static extern int H5Fflush(long obj, int scope);
        [DllImport(Lib)] internal static extern int H5Fget_filesize(long file, out ulong size);
        [DllImport(Lib)] internal static extern int H5Fis_hdf5(string name);

        [DllImport(Lib)] internal static extern long H5Gcreate2(long loc, string name, long lcpl, long gcpl, long gapl);
        [DllImport(Lib)] internal static extern int H5Gclose(long group);
        [DllImport(Lib)] internal static extern int H5Lexists(long loc, string name, long lapl);
        [DllImport(Lib)] internal static extern int H5Ldelete(long loc, string name, long lapl);
        [DllImport(Lib)] internal static extern long H5Oopen(long loc, string name, long lapl);
        [DllImport(Lib)] internal static extern int H5Oclose(long obj);

        [DllImport(Lib)] internal static extern long H5Dcreate2(long loc, string name, long type, long space, long lcpl, long dcpl, long dapl);
        [DllImport(Lib)] internal static extern long H5Dopen2(long loc, string name, long dapl);
        [DllImport(Lib)] internal static extern int H5Dclose(long dset);
        [DllImport(Lib)] internal static extern long H5Dget_space(long dset);
        [DllImport(Lib)] internal static extern long H5Dget_type(long dset);
        [DllImport(Lib)] internal static extern long H5Dget_access_plist(long dset);
        [DllImport(Lib)] internal static extern unsafe int H5Dwrite(long dset, long memType, long memSpace, long fileSpace, long xfer, void* buf);
        [DllImport(Lib)] internal static extern unsafe int H5Dread(long dset, long memType, long memSpace, long fileSpace, long xfer, void* buf);

        [DllImport(Lib)] internal static extern long H5Screate(int type);
        [DllImport(Lib)] internal static extern long H5Screate_simple(int rank, ulong[] dims, ulong[] maxDims);
        [DllImport(Lib)] internal static extern int H5Sclose(long space);
        [DllImport(Lib)] internal static extern int H5Sget_simple_extent_ndims(long space);
        [DllImport(Lib)] internal static extern int H5Sget_simple_extent_dims(long space, [Out] ulong[] dims, [Out] ulong[] maxDims);
        [DllImport(Lib)] internal static extern int H5Sselect_hyperslab(long space, int op, ulong[] start, ulong[] stride, ulong[] count, ulong[] block);

        [DllImport(Lib)] internal static extern long H5Tcreate(int typeClass, UIntPtr size);
        [DllImport(Lib)] internal static extern long H5Tcopy(long type);
        [DllImport(Lib)] internal static extern int H5Tset_size(long type, UIntPtr size);
        [DllImport(Lib)] internal static extern UIntPtr H5Tget_size(long type);
        [DllImport(Lib)] internal static extern int H5Tset_cset(long type, int cset);
        [DllImport(Lib)] internal static extern int H5Tset_strpad(long type, int pad);
        [DllImport(Lib)] internal static extern int H5Tset_tag(long type, string tag);
        [DllImport(Lib)] internal static extern int H5Tclose(long type);

        [DllImport(Lib)] internal static extern long H5Acreate2(long loc, string name, long type, long space, long acpl, long aapl);
        [DllImport(Lib)] internal static extern long H5Aopen(long obj, string name, long aapl);
        [DllImport(Lib)] internal static extern int H5Aexists(long obj, string name);
        [DllImport(Lib)] internal static extern int H5Adelete(long obj, string name);
        [DllImport(Lib)] internal static extern long H5Aget_type(long attr);
        [DllImport(Lib)] internal static extern unsafe int H5Awrite(long attr, long memType, void* buf);
        [DllImport(Lib)] internal static extern unsafe int H5Aread(long attr, long memType, void* buf);
        [DllImport(Lib)] internal static extern int H5Aclose(long attr);

        [DllImport(Lib)] internal static extern long H5Pcreate(long cls);
        [DllImport(Lib)] internal static extern int H5Pclose(long plist);
        [DllImport(Lib)] internal static extern int H5Pset_chunk(long plist, int rank, ulong[] dims);
        [DllImport(Lib)] internal static extern int H5Pset_deflate(long plist, uint level);
        [DllImport(Lib)] internal static extern int H5Pset_alloc_time(long plist, int allocTime);
        [DllImport(Lib)] internal static extern int H5Pget_chunk_cache(long dapl, out UIntPtr slots, out UIntPtr bytes, out double w0);

        [DllImport("libdl.so.2")] private static extern IntPtr dlopen(string file, int mode);
        [DllImport("libdl.so.2")] private static extern IntPtr dlsym(IntPtr handle, string name);

        internal static readonly long NativeShort;
        internal static readonly long NativeFloat;
        internal static readonly long NativeUChar;
        internal static readonly long NativeLLong;
        internal static readonly long CString;
        internal static readonly long DatasetCreateClass;

        static LibHdf5()
        {
            H5open();
            // Missing objects are looked up on purpose: the library's error print-out stays off.
            H5Eset_auto2(0, IntPtr.Zero, IntPtr.Zero);
            // The predefined types and property classes are global variables of the library.
            IntPtr library = dlopen(Lib, 2);
            NativeShort = Global(library, "H5T_NATIVE_SHORT_g");
            NativeFloat = Global(library, "H5T_NATIVE_FLOAT_g");
            NativeUChar = Global(library, "H5T_NATIVE_UCHAR_g");
            NativeLLong = Global(library, "H5T_NATIVE_LLONG_g");
            CString = Global(library, "H5T_C_S1_g");
            DatasetCreateClass = Global(library, "H5P_CLS_DATASET_CREATE_ID_g");
        }

        private static long Global(IntPtr library, string name)
        {
            IntPtr address = dlsym(library, name);
            if (address == IntPtr.Zero)
                throw new DllNotFoundException($"{Lib}: {name} not found");
            return Marshal.ReadInt64(address);
        }

        internal static void Check(long result, string what)
        {
            if (result < 0)
                throw new InvalidOperationException($"HDF5: {what} failed");
        }

        internal static bool Exists(long file, string path)
        {
            // Each link of the path must be tested from the root down.
            var parts = path.Trim('/').Split('/');
            var current = "";
            foreach (var part in parts)
            {
                current += "/" + part;
                if (H5Lexists(file, current, H5P_DEFAULT) <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the groups leading to path and returns the path made absolute.
        /// </summary>
        internal static string EnsureParents(long file, string path)
        {
            var parts = path.Trim('/').Split('/');
            var current = "";
            for (int i = 0; i < parts.Length - 1; i++)
            {
                current += "/" + parts[i];
                if (H5Lexists(file, current, H5P_DEFAULT) <= 0)
                {
                    long group = H5Gcreate2(file, current, H5P_DEFAULT, H5P_DEFAULT, H5P_DEFAULT);
                    Check(group, "group " + current);
                    H5Gclose(group);
                }
            }
            return current + "/" + parts[parts.Length - 1];
        }

        internal static void EnsureGroup(long file, string path)
        {
            string absolute = EnsureParents(file, path);
            if (H5Lexists(file, absolute, H5P_DEFAULT) <= 0)
            {
                long group = H5Gcreate2(file, absolute, H5P_DEFAULT, H5P_DEFAULT, H5P_DEFAULT);
                Check(group, "group " + absolute);
                H5Gclose(group);
            }
        }

        internal static void DeleteIfExists(long file, string path)
        {
            if (Exists(file, path))
                Check(H5Ldelete(file, "/" + path.Trim('/'), H5P_DEFAULT), "delete " + path);
        }

        internal static long OpaqueType(long size, string tag)
        {
            long type = H5Tcreate(H5T_OPAQUE, (UIntPtr)(ulong)size);
            Check(type, "opaque type " + tag);
            if (!string.IsNullOrEmpty(tag))
                H5Tset_tag(type, tag);
            return type;
        }

        private static long StringType(int byteLength)
        {
            long type = H5Tcopy(CString);
            H5Tset_size(type, (UIntPtr)(uint)Math.Max(byteLength, 1));
            H5Tset_cset(type, H5T_CSET_UTF8);
            H5Tset_strpad(type, H5T_STR_NULLPAD);
            return type;
        }

        /// <summary>
        /// Creates a chunked dataset whose dimensions can grow, so chunks may be of any size.
        /// </summary>
        internal static long CreateDataset(long file, string path, long type, long[] dims, long[] chunk, int compressionLevel, int allocTime)
        {
            DeleteIfExists(file, path);
            string absolute = EnsureParents(file, path);
            int rank = dims.Length;
            var fileDims = new ulong[rank];
            var maxDims = new ulong[rank];
            var chunkDims = new ulong[rank];
            for (int i = 0; i < rank; i++)
            {
                fileDims[i] = (ulong)Math.Max(dims[i], 0);
                maxDims[i] = H5S_UNLIMITED;
                long c = chunk != null && i < chunk.Length ? chunk[i] : dims[i];
                chunkDims[i] = (ulong)Math.Max(Math.Min(c, Math.Max(dims[i], 1)), 1);
            }
            long space = H5Screate_simple(rank, fileDims, maxDims);
            long dcpl = H5Pcreate(DatasetCreateClass);
            try
            {
                Check(H5Pset_chunk(dcpl, rank, chunkDims), "chunk " + path);
                if (compressionLevel > 0)
                    H5Pset_deflate(dcpl, (uint)compressionLevel);
                if (allocTime > 0)
                    H5Pset_alloc_time(dcpl, allocTime);
                long dataset = H5Dcreate2(file, absolute, type, space, H5P_DEFAULT, dcpl, H5P_DEFAULT);
                Check(dataset, "dataset " + path);
                return dataset;
            }
            finally
            {
                H5Pclose(dcpl);
                H5Sclose(space);
            }
        }

        /// <summary>
        /// Creates a dataset of opaque elements of typeSize bytes tagged typeName, with the caller's
        /// dimensions and, when given, chunk shape.
        /// </summary>
        internal static unsafe void CreateOpaqueDataset(long file, string path, long typeSize, string typeName, long dimensionCount, long* dimensions, long* chunkSize, int compressionLevel, int allocTime)
        {
            var dims = new long[dimensionCount];
            long[] chunk = chunkSize == null ? null : new long[dimensionCount];
            for (int i = 0; i < dimensionCount; i++)
            {
                dims[i] = dimensions[i];
                if (chunk != null)
                    chunk[i] = chunkSize[i];
            }
            long type = OpaqueType(typeSize, typeName);
            try
            {
                H5Dclose(CreateDataset(file, path, type, dims, chunk, compressionLevel, allocTime));
            }
            finally
            {
                H5Tclose(type);
            }
        }

        internal static long OpenDataset(long file, string path)
        {
            return Exists(file, path) ? H5Dopen2(file, "/" + path.Trim('/'), H5P_DEFAULT) : -1;
        }

        /// <summary>
        /// The group or dataset at path, or the root for "/"; -1 when there is none.
        /// </summary>
        private static long OpenObject(long file, string path)
        {
            return path == "/" ? H5Oopen(file, "/", H5P_DEFAULT)
                : Exists(file, path) ? H5Oopen(file, "/" + path.Trim('/'), H5P_DEFAULT) : -1;
        }

        internal static long[] GetDims(long dataset)
        {
            long space = H5Dget_space(dataset);
            int rank = H5Sget_simple_extent_ndims(space);
            var dims = new ulong[Math.Max(rank, 0)];
            H5Sget_simple_extent_dims(space, dims, null);
            H5Sclose(space);
            var result = new long[dims.Length];
            for (int i = 0; i < dims.Length; i++)
                result[i] = (long)dims[i];
            return result;
        }

        /// <summary>
        /// Reads or writes the block of count elements at offset of a dataset of dimensions dims;
        /// false when it leaves the dataset.
        /// </summary>
        internal static unsafe bool Transfer(long dataset, long[] dims, long memType, long[] offset, long[] count, void* buffer, bool write)
        {
            int rank = dims.Length;
            var start = new ulong[rank];
            var size = new ulong[rank];
            long total = 1;
            for (int i = 0; i < rank; i++)
            {
                long o = i < offset.Length ? offset[i] : 0;
                long c = i < count.Length ? count[i] : dims[i] - o;
                if (o < 0 || c < 0 || o + c > dims[i])
                    return false;
                start[i] = (ulong)o;
                size[i] = (ulong)c;
                total *= c;
            }
            if (total == 0)
                return true;
            long fileSpace = H5Dget_space(dataset);
            long memSpace = H5Screate_simple(rank, size, null);
            try
            {
                if (H5Sselect_hyperslab(fileSpace, H5S_SELECT_SET, start, null, size, null) < 0)
                    return false;
                int status = write
                    ? H5Dwrite(dataset, memType, memSpace, fileSpace, H5P_DEFAULT, buffer)
                    : H5Dread(dataset, memType, memSpace, fileSpace, H5P_DEFAULT, buffer);
                return status >= 0;
            }
            finally
            {
                H5Sclose(memSpace);
                H5Sclose(fileSpace);
            }
        }

        /// <summary>
        /// Reads or writes the elements of a dataset, in its own type, from dataOffset on: counts of
        /// them along each dimension, or up to the dataset's end when counts is null.
        /// </summary>
        internal static unsafe bool DatasetTransfer(long file, string path, long* dataOffset, long* counts, void* data, bool write)
        {
            long dataset = OpenDataset(file, path);
            if (dataset < 0)
                return false;
            long type = H5Dget_type(dataset);
            try
            {
                long[] dims = GetDims(dataset);
                var offset = new long[dims.Length];
                var count = new long[dims.Length];
                for (int i = 0; i < dims.Length; i++)
                {
                    offset[i] = dataOffset[i];
                    count[i] = counts == null ? dims[i] - offset[i] : counts[i];
                }
                return Transfer(dataset, dims, type, offset, count, data, write);
            }
            finally
            {
                H5Tclose(type);
                H5Dclose(dataset);
            }
        }

        internal static unsafe void WriteString(long file, string path, byte[] utf8)
        {
            DeleteIfExists(file, path);
            string absolute = EnsureParents(file, path);
            long type = StringType(utf8.Length);
            long space = H5Screate(H5S_SCALAR);
            long dataset = H5Dcreate2(file, absolute, type, space, H5P_DEFAULT, H5P_DEFAULT, H5P_DEFAULT);
            try
            {
                Check(dataset, "string " + path);
                var padded = new byte[Math.Max(utf8.Length, 1)];
                Array.Copy(utf8, padded, utf8.Length);
                fixed (byte* p = padded)
                    Check(H5Dwrite(dataset, type, H5S_ALL, H5S_ALL, H5P_DEFAULT, p), "write " + path);
            }
            finally
            {
                if (dataset >= 0)
                    H5Dclose(dataset);
                H5Sclose(space);
                H5Tclose(type);
            }
        }

        /// <summary>
        /// The bytes of a string dataset, without the padding; null when there is none.
        /// </summary>
        internal static unsafe byte[] ReadString(long file, string path)
        {
            long dataset = OpenDataset(file, path);
            if (dataset < 0)
                return null;
            long type = H5Dget_type(dataset);
            try
            {
                var buffer = new byte[(int)(ulong)H5Tget_size(type)];
                fixed (byte* p = buffer)
                    Check(H5Dread(dataset, type, H5S_ALL, H5S_ALL, H5P_DEFAULT, p), "read " + path);
                return TrimPadding(buffer);
            }
            finally
            {
                H5Tclose(type);
                H5Dclose(dataset);
            }
        }

        internal static unsafe bool WriteAttribute(long file, string objectPath, string name, byte[] utf8)
        {
            long obj = OpenObject(file, objectPath);
            if (obj < 0)
                return false;
            long type = StringType(utf8.Length);
            long space = H5Screate(H5S_SCALAR);
            try
            {
                if (H5Aexists(obj, name) > 0)
                    H5Adelete(obj, name);
                long attr = H5Acreate2(obj, name, type, space, H5P_DEFAULT, H5P_DEFAULT);
                if (attr < 0)
                    return false;
                var padded = new byte[Math.Max(utf8.Length, 1)];
                Array.Copy(utf8, padded, utf8.Length);
                int status;
                fixed (byte* p = padded)
                    status = H5Awrite(attr, type, p);
                H5Aclose(attr);
                return status >= 0;
            }
            finally
            {
                H5Sclose(space);
                H5Tclose(type);
                H5Oclose(obj);
            }
        }

        internal static unsafe byte[] ReadAttribute(long file, string objectPath, string name)
        {
            long obj = OpenObject(file, objectPath);
            if (obj < 0)
                return null;
            try
            {
                if (H5Aexists(obj, name) <= 0)
                    return null;
                long attr = H5Aopen(obj, name, H5P_DEFAULT);
                long type = H5Aget_type(attr);
                var buffer = new byte[(int)(ulong)H5Tget_size(type)];
                fixed (byte* p = buffer)
                    H5Aread(attr, type, p);
                H5Tclose(type);
                H5Aclose(attr);
                return TrimPadding(buffer);
            }
            finally
            {
                H5Oclose(obj);
            }
        }

        internal static string ReadAttributeText(long file, string objectPath, string name)
        {
            var bytes = ReadAttribute(file, objectPath, name);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        internal static void WriteAttributeText(long file, string objectPath, string name, string value)
        {
            WriteAttribute(file, objectPath, name, Encoding.UTF8.GetBytes(value ?? ""));
        }

        /// <summary>
        /// A number or flag kept as an attribute's invariant text.
        /// </summary>
        internal static void WriteAttributeValue(long file, string objectPath, string name, object value)
            => WriteAttributeText(file, objectPath, name, Convert.ToString(value, CultureInfo.InvariantCulture));

        /// <summary>
        /// A whole number kept as an attribute's invariant text; 0 when there is none.
        /// </summary>
        internal static long ReadAttributeLong(long file, string objectPath, string name)
            => long.Parse(ReadAttributeText(file, objectPath, name) ?? "0", CultureInfo.InvariantCulture);

        private static byte[] TrimPadding(byte[] buffer)
        {
            int length = buffer.Length;
            while (length > 0 && buffer[length - 1] == 0)
                length--;
            if (length == buffer.Length)
                return buffer;
            var result = new byte[length];
            Array.Copy(buffer, result, length);
            return result;
        }

        /// <summary>
        /// Copies bytes into a buffer the caller sized from the matching length call.
        /// </summary>
        internal static unsafe void CopyOut(byte[] source, void* destination)
        {
            if (source == null || destination == null)
                return;
            Marshal.Copy(source, 0, (IntPtr)destination, source.Length);
        }

        /// <summary>
        /// Integer-like handles handed to callers in place of native pointers.
        /// </summary>
        internal sealed class HandleTable<T> where T : class
        {
            private readonly Dictionary<long, T> _items = new Dictionary<long, T>();
            private long _next;

            internal IntPtr Add(T item)
            {
                lock (_items)
                {
                    _next++;
                    _items[_next] = item;
                    return new IntPtr(_next);
                }
            }

            internal T Get(IntPtr handle)
            {
                lock (_items)
                {
                    _items.TryGetValue(handle.ToInt64(), out var item);
                    return item;
                }
            }

            internal void Remove(IntPtr handle)
            {
                lock (_items)
                    _items.Remove(handle.ToInt64());
            }
        }

        /// <summary>
        /// The open HDF5 files of a stand-in, under handles; an unknown handle is an error in the stand-in's words.
        /// </summary>
        internal sealed class FileTable
        {
            private readonly HandleTable<object> _files = new HandleTable<object>();
            private readonly string _invalidHandleMessage;

            internal FileTable(string invalidHandleMessage) => _invalidHandleMessage = invalidHandleMessage;

            internal IntPtr Add(long file) => _files.Add(file);

            internal long FileId(IntPtr h5file)
            {
                var id = _files.Get(h5file);
                if (id == null)
                    throw new ArgumentException(_invalidHandleMessage);
                return (long)id;
            }

            /// <summary>
            /// Closes the file behind the handle; an unknown handle is passed over.
            /// </summary>
            internal void Close(IntPtr h5file)
            {
                var id = _files.Get(h5file);
                if (id == null)
                    return;
                H5Fclose((long)id);
                _files.Remove(h5file);
            }
        }

        /// <summary>
        /// The configs a builder describes before the file is created, grown as config ids are named.
        /// </summary>
        internal class ConfigBuilder<TConfig> where TConfig : new()
        {
            public readonly List<TConfig> Configs = new List<TConfig>();

            public TConfig Config(long configId)
            {
                while (Configs.Count <= configId)
                    Configs.Add(new TConfig());
                return Configs[(int)configId];
            }
        }
    }
}
