using System;
using System.Collections.Concurrent;
using System.Collections.Generic;


using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Base interface containing the methods to clear the Cache List for an element.
  /// </summary>
  public interface ICacheManager
  {
    #region CacheType overloads
    /// <summary>
    /// Add cached value / create a new Cache list for this element
    /// </summary>
    /// <typeparam name="T">Value type</typeparam>
    /// <param name="elementGuid">Element Guid</param>
    /// <param name="cachedItemName">Name of value type to cache</param>
    /// <param name="cachedItem">Value to cache</param>
    void AddCachedValue<T>(Guid elementGuid, string cachedItemName, T cachedItem) where T : struct;

    /// <summary>
    /// Clear a specific LoadHelper cache list (used by Xtran Port)
    /// </summary>
    /// <param name="elementGuid">Element Guid</param>
    /// <param name="cachedItemName">Name of value type to clear</param>
    void ClearCachedValue(Guid elementGuid, string cachedItemName);

    /// <summary>
    /// Get the value for the cached value type
    /// </summary>
    /// <typeparam name="T">Value type</typeparam>
    /// <param name="elementGuid">Element Guid</param>
    /// <param name="cachedItemName">Name of value type to get</param>
    /// <returns> The value or null if not exists</returns>
    T? GetCachedValue<T>(Guid elementGuid, string cachedItemName) where T : struct;

    /// <summary>
    /// Add cached value / create a new Cache list for this element
    /// </summary>
    /// <typeparam name="T">Value type</typeparam>
    /// <param name="element">Element</param>
    /// <param name="cachedItemName">Name of value type to cache</param>
    /// <param name="cachedItem">Value to cache</param>
    void AddCachedValue<T>(IElementNc element, string cachedItemName, T cachedItem) where T : struct;

    /// <summary>
    /// Clear a specific LoadHelper cache list (used by Xtran Port)
    /// </summary>
    /// <param name="element">Element</param>
    /// <param name="cachedItemName">Name of value type to clear</param>
    void ClearCachedValue(IElementNc element, string cachedItemName);

    /// <summary>
    /// Get the value for the cached value type
    /// </summary>
    /// <typeparam name="T">Value type</typeparam>
    /// <param name="element">Element</param>
    /// <param name="cachedItemName">Name of value type to get</param>
    /// <returns> The value or null if not exists</returns>
    T? GetCachedValue<T>(IElementNc element, string cachedItemName) where T : struct;
    #endregion

    #region ObjectType overloads
    /// <summary>
    /// Add cached item / create a new Cache list for this element
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="elementGuid">Element Guid</param>
    /// <param name="cachedItemName">Name of item to cache</param>
    /// <param name="cachedItem">Item to cache</param>
    void AddCachedItem<T>(Guid elementGuid, string cachedItemName, T cachedItem) where T : class;

    /// <summary>
    /// Add cached item / create a new Cache list for this element
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="element">Element</param>
    /// <param name="cachedItemName">Name of item to cache</param>
    /// <param name="cachedItem">Item to cache</param>
    void AddCachedItem<T>(IElementNc element, string cachedItemName, T cachedItem) where T : class;

    /// <summary>
    /// Clears the cached items
    /// </summary>
    /// <param name="elementGuid">Element Guid</param>
    /// <param name="cachedItemName">Name of item to clear</param>
    void ClearCachedItem(Guid elementGuid, string cachedItemName);

    /// <summary>
    /// Clears the cached items
    /// </summary>
    /// <param name="element">Element</param>
    /// <param name="cachedItemName">Name of item to clear</param>
    void ClearCachedItem(IElementNc element, string cachedItemName);

    /// <summary>
    /// Gets the value of the Cache Item
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="elementGuid">Element Guid</param>
    /// <param name="cachedItemName">Name of item to get</param>
    /// <returns>The cache item or null if Element or CachedItem object don't exist</returns>
    T GetCachedItem<T>(Guid elementGuid, string cachedItemName) where T : class;

    /// <summary>
    /// Gets the value of the Cache Item
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="element">The element to get the item for</param>
    /// <param name="cachedItemName">Name of item to get</param>
    /// <returns>The cache item or null if Element or CachedItem object don't exist</returns>
    T GetCachedItem<T>(IElementNc element, string cachedItemName) where T : class;
    #endregion
  }
}
