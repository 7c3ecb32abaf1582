/*
 * Reflection helpers for mapping between settings types. CopyCompatibleProperties builds a new
 * target and copies public instance properties matched by name: it assigns directly when the types
 * fit, and otherwise refills the target's existing collection element by element. GetMapped picks
 * a mapping function by the source's exact runtime type. GetProperty and SetProperty find a
 * property by its type rather than its name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Norbeza.Core.Components.Enums;

// ReSharper disable once CheckNamespace
namespace Norbeza.Core.Components.Services.Concrete
{
    public abstract class SettingsMappingSupport
    {
        protected static TTarget CopyCompatibleProperties<TSource, TTarget>(TSource source) where TTarget : new()
        {
            var target = new TTarget();
            // Matching uses the static types TSource and TTarget, not the runtime type of source;
            // ToDictionary throws if TTarget exposes two public properties with the same name.
            var targetProperties = (typeof(TTarget)).GetProperties(BindingFlags.Public | BindingFlags.Instance).ToDictionary(property => property.Name);

            foreach (var sourceProperty in (typeof(TSource)).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!targetProperties.TryGetValue(sourceProperty.Name, out var targetProperty))
                {
                    continue;
                }

                var value = sourceProperty.GetValue(source, null);

                // Null values, including nullable values with no value, are skipped, so the target
                // keeps what its constructor set.
                if (value == null)
                {
                    continue;
                }

                // A writable collection property of a fitting type receives the same instance, so
                // source and target then share it.
                if (targetProperty.CanWrite && targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    targetProperty.SetValue(target, value, null);
                    continue;
                }

                if (!typeof(IEnumerable).IsAssignableFrom(sourceProperty.PropertyType)
                    || !typeof(IEnumerable).IsAssignableFrom(targetProperty.PropertyType)
                    || sourceProperty.PropertyType == typeof(string)
                    || targetProperty.PropertyType == typeof(string))
                {
                    continue;
                }

                // Reading the target's own collection is what lets get-only lists such as
                // FrameSettings.Rows be filled. For example, a source Rows of [5, 10] clears the
                // target list and adds 5 and 10.
                var targetCollection = targetProperty.GetValue(target, null);

                if (targetCollection == null)
                {
                    continue;
                }

                var collectionType = targetCollection.GetType();
                // Looked up on the runtime collection type; GetMethod throws
                // AmbiguousMatchException if that type has more than one public Add.
                var addMethod = collectionType.GetMethod("Add");

                if (addMethod == null || addMethod.GetParameters().Length != 1)
                {
                    continue;
                }

                collectionType.GetMethod("Clear")?.Invoke(targetCollection, null);

                var itemType = addMethod.GetParameters()[0].ParameterType;

                foreach (var item in (IEnumerable)value)
                {
                    // Items that do not fit the Add parameter are dropped without notice, while
                    // null items are still passed to Add.
                    if (item == null || itemType.IsAssignableFrom(item.GetType()))
                    {
                        addMethod.Invoke(targetCollection, new[] { item });
                    }
                }
            }

            return target;
        }

        protected static TResult GetMapped<TResult, TInput>(TInput source, IDictionary<Type, Func<TInput, TResult>> mappings, MappingDirection direction)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The lookup uses the exact runtime type, so a subclass without its own entry fails
            // even when its base type is registered.
            if (!mappings.TryGetValue(source.GetType(), out var mapper))
            {
                throw new NotSupportedException($"No {direction} mapping is registered for {source.GetType().FullName}.");
            }

            return mapper(source);
        }

        protected static TProperty GetProperty<TProperty>(object source)
        {
            // Takes the first public instance property whose type is TProperty or derives from it;
            // when several properties match, which one is taken depends on reflection's property
            // order.
            var property = FindProperty(source.GetType(), typeof(TProperty), writable: false);

            if (property == null)
            {
                throw new ArgumentNullException(nameof(TProperty));
            }

            return (TProperty)property.GetValue(source, null);
        }

        protected static void SetProperty<TProperty>(object target, TProperty value)
        {
            // Matches a writable property whose declared type is TProperty or a subtype of it.
            // When no such property exists the call does nothing, and SetValue throws if value
            // does not fit the property found.
            FindProperty(target.GetType(), typeof(TProperty), writable: true)?.SetValue(target, value, null);
        }

        private static PropertyInfo FindProperty(Type type, Type propertyType, bool writable)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(property =>
                    propertyType.IsAssignableFrom(property.PropertyType) && (!writable || property.CanWrite));
        }
    }
}
