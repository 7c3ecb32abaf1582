/*
 * Stores a Guid in a binary blob column for NHibernate and also serves as a TypeConverter between
 * Guid and byte array. NullSafeGet reads the blob column and turns it into a Guid through
 * ConvertFrom. NullSafeSet turns a Guid into its 16-byte array through ConvertTo, or writes DBNull
 * for null. Values are treated as immutable, so the copy, cache and merge hooks pass the same
 * object through unchanged.
 */
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;
using NHibernate.UserTypes;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Ralsalor.Database.Mappings
{
    public class BinaryGuidConverter : TypeConverter, IUserType
    {
        /// <summary>
        /// CanConvertFrom and CanConvertTo compare a type's FullName against these strings instead
        /// of comparing Type objects.
        /// </summary>
        private const string GuidTypeName = "System.Guid";
        private const string ByteArrayTypeName = "System.Byte[]";

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType.FullName == GuidTypeName;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.FullName == ByteArrayTypeName;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The Guid(byte[]) constructor throws ArgumentException unless the array holds exactly
            // 16 bytes. A null value skips this branch and reaches the throw below with an empty
            // type name in the message.
            if (value is byte[] guid)
                return new Guid(guid);

            throw new NotSupportedException(
                $"Conversion from a value of type '{value?.GetType().Name}' to {GuidTypeName} isn't supported");
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            // NullSafeSet handles null before it calls this method, so this check only fires on
            // direct calls.
            if (value == null)
                throw new ArgumentNullException("value", "Value can't be null");

            Guid guid;

            if (value is Guid)
                guid = (Guid)value;
            else
                throw new ArgumentException("Value isn't of type Guid", "value");

            // ToByteArray gives the 16-byte layout that the Guid(byte[]) constructor in
            // ConvertFrom reads back, so writing and then reading returns the same Guid.
            if (destinationType.FullName == ByteArrayTypeName)
                return guid.ToByteArray();

            throw new NotSupportedException($"Conversion to a value of type '{destinationType.Name}' isn't supported");
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return true;
        }

        /// <summary>
        /// Implements IUserType.Equals and hides the static object.Equals. Boxed Guids are seldom
        /// the same reference, so the value Equals call usually decides the result.
        /// </summary>
        public new bool Equals(object x, object y)
        {
            if (x == y)
                return true;

            return x != null && y != null && x.Equals(y);
        }

        public object Assemble(object cached, object owner)
        {
            return DeepCopy(cached);
        }

        /// <summary>
        /// Returns the instance itself. Assemble and Disassemble reuse this, so the cache stores
        /// the same value object that the entity holds.
        /// </summary>
        public object DeepCopy(object value)
        {
            return value;
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }

        public int GetHashCode(object x)
        {
            // A null value gets the converter's own hash code.
            return x != null ? x.GetHashCode() : base.GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            // Only the first column name is read, because SqlTypes declares a single blob column.
            var columnValue = NHibernateUtil.BinaryBlob.NullSafeGet(rs, names[0], session);

            if (columnValue == null)
                return null;

            return ConvertFrom(null, null, columnValue);
        }

        /// <summary>
        /// The parameter at index is given DBNull for null. Otherwise it gets the 16-byte array
        /// from ConvertTo, which throws for anything that is not a Guid.
        /// </summary>
        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            ((IDataParameter)cmd.Parameters[index]).Value =
                value == null ? DBNull.Value : ConvertTo(null, null, value, typeof(byte[]));
        }

        public bool IsMutable => false;

        /// <summary>
        /// Nothing mutable has to be merged, so the detached value is returned as the merge result.
        /// </summary>
        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public Type ReturnedType => typeof(byte[]);

        public SqlType[] SqlTypes => new[] { NHibernateUtil.BinaryBlob.SqlType };
    }
}
