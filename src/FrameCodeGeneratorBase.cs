using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.Topology;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    /// <summary>
    /// Base class to ease the creation of code generators dealing with the <see cref="IVpuTopologyUpdater"/> semantic.
    /// </summary>
    /// <typeparam name="TModuleView">The module view type the implemented class shall work on.</typeparam>
    public abstract class FrameCodeGeneratorBase<TModuleView> : CodeGeneratorBase<TModuleView>, IVpuTopologyUpdater
        where TModuleView : class
    {
        /// <summary>
        /// Implementation of the <see cref="IVpuTopologyUpdater"/> related code generation step.
        /// </summary>
        /// <returns><see langword=" true"/> in case the operation succeeds, otherwise <see langword=" false"/>.</returns>
        /// <param name="vpuTopology">The topology object to be updated.</param>
        protected abstract bool UpdateVpuTopologyInternal(IVpuTopology vpuTopology);

        /// <summary>
        /// Default constructor derived from <see cref="CodeGeneratorBase{TModuleView}"/>.
        /// </summary>
        public FrameCodeGeneratorBase()
        {
            // The default behavior of the topology updater does not expect any source code files.
            Configuration.CopyGenericFiles = false;
        }

        /// <summary>
        /// Validates the module view and updates the given topology.
        /// </summary>
        /// <param name="vpuTopology">The topology object to be updated.</param>
        /// <returns><see langword="true"/> in case the operation succeeds, otherwise <see langword="false"/>.</returns>
        public bool UpdateVpuTopology(IVpuTopology vpuTopology)
        {
            // Created on every call and before validation, so Validate and the update below both
            // work on this view.
            CreateModuleView();

            if (!Validate())
            {
                // A failed validation throws instead of returning false, so false can only come
                // from UpdateVpuTopologyInternal, and the topology is not passed on in that case.
                throw new CodeGeneratorException(Resources.CodeGeneration_ValidationFailed);
            }

            WriteMessage(LogFileMessageTexts.LogText_UpdatingVpuTopology);

            bool result = UpdateVpuTopologyInternal(vpuTopology);

            // Logged for both true and false results; skipped only if UpdateVpuTopologyInternal
            // throws.
            WriteMessage(LogFileMessageTexts.LogText_Done);

            return result;
        }

        /// <summary>
        /// Removes all topology items from the given collection which's <see cref="ITopologyInformationObject.Name"/> does not equal to at least one element in <paramref name="namesToKeep"/>.
        /// </summary>
        /// <typeparam name="TItemType">Collection item type.</typeparam>
        /// <param name="items">The collection to be modified.</param>
        /// <param name="namesToKeep">A collection of names of objects that shall be kept.</param>
        protected void RemoveTopologyItemsWithoutNameReference<TItemType>(ITopologyInformationCollection<TItemType> items, IEnumerable<string> namesToKeep)
            where TItemType : ITopologyInformationObject
        {
            // A null predicate makes every item subject to the name check.
            RemoveTopologyItemsWithoutNameReference(items, namesToKeep, null);
        }
        /// <summary>
        /// First checks if <paramref name="filterPredicate"/> evaluates to <see langword="true"/>.
        /// In that case all topology items from the given collection which's <see cref="ITopologyInformationObject.Name"/> does not equal to at least one element in <paramref name="namesToKeep"/> will be removed.
        /// In case <paramref name="filterPredicate"/> evaluates to <see langword="false"/> no item will be removed from <paramref name="items" />.
        /// </summary>
        /// <typeparam name="TItemType">Collection item type.</typeparam>
        /// <param name="items">The collection to be modified.</param>
        /// <param name="namesToKeep">A collection of names of objects that shall be kept.</param>
        /// <param name="filterPredicate">A function to filter on different topology item properties.</param>
        protected void RemoveTopologyItemsWithoutNameReference<TItemType>(
            ITopologyInformationCollection<TItemType> items,
            IEnumerable<string> namesToKeep,
            Func<TItemType, bool> filterPredicate)
            where TItemType : ITopologyInformationObject
        {
            // Return if no data is available
            if (items == null)
            {
                return;
            }

            // Return if the collection is not modifiable
            if (items.IsReadOnly || !items.CanRemoveItem)
            {
                // Read-only or non-removable collections are left as they are without any error,
                // so callers get no sign that nothing was removed.
                return;
            }

            // If no names are expected to be kept, delete all of the collection's topology items
            if (namesToKeep != null && namesToKeep.Any())
            {
                // iterate over all items
                foreach (TItemType item in items.ToArray())
                {
                    // The loop runs over a ToArray snapshot, so RemoveItem may change items while
                    // iterating. Items the predicate rejects are kept whatever their name.
                    if (filterPredicate != null && !filterPredicate(item))
                    {
                        continue;
                    }

                    // Case-sensitive match: with namesToKeep {"Bus"}, an item named "Bus" stays
                    // while "bus" or "Bus1" are removed. namesToKeep is enumerated again for each
                    // item.
                    if (!namesToKeep.Any(name => string.Equals(name, item.Name, StringComparison.InvariantCulture)))
                    {
                        // remove item from container
                        items.RemoveItem(item);
                    }
                }
            }
            else
            {
                // iterate over all items
                foreach (TItemType item in items.ToArray())
                {
                    // Null or empty namesToKeep removes every item the predicate accepts; with a
                    // null predicate the collection ends up empty.
                    if (filterPredicate != null && !filterPredicate(item))
                    {
                        continue;
                    }

                    // remove item from container
                    items.RemoveItem(item);
                }
            }
        }
    }
}
