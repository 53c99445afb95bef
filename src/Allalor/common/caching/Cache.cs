using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace allalor.common.caching
{
	/// <summary>
	/// This class provides in-memory caching of data.
	/// 
	/// A primary key must be specified the deterministically identifies each cachable item. No 2 cached objects can
	/// be inserted to the cache with the same primary key. Upon upsert, an existing instance in the cache will be replaced
	/// with the newer instance.
	/// 
	/// Secondary keys may be specified to index the cache for quicker innerlookup. We often want to lookup 
	/// objects from the cache based on knowledge of a non-primary field (for instance: finding all Occurance's that are currently active, against a cache of *all* occurances in the system).
	/// Secondary keys can be added based on any criteria once the cache is initially created. We then have the
	/// ability to lookup cached objects based on any secondary key value.
	/// 
	/// Example usage:
	/// <code>
	/// // define our object type (this would ofcourse be defined outside this class in general)
	/// private class MyObjectType {
	/// 	public int PrimaryKey;
	/// 	public string SomeData;
	/// 
	/// 	public override string ToString() {
	/// 		return string.Format("#{0}: {1}", this.PrimaryKey, SomeData);
	/// 	}
	/// }
	/// 
	/// // create an instance of the cache to store it, using MyObjectType::PrimaryKey when referencing
	/// // the primary key for items in the cache.
	/// var myCache = new Cache<MyObjectType, int>(m => m.PrimaryKey);
	/// 
	/// // now feed the cache with some objects
	/// var obj1 = new MyObjectType();
	/// obj1.PrimaryKey = 1;
	/// obj1.SomeData = "Foo";
	/// 
	/// var obj2 = new MyObjectType();
	/// obj2.PrimaryKey = 2;
	/// obj2.SomeData = "Bar";
	/// 
	/// var obj3 = new MyObjectType();
	/// obj3.PrimaryKey = 3;
	/// obj3.SomeData = "Foo";
	/// 
	/// // preferred way to add objects to avoid exception if already exists
	/// myCache.Upsert(obj1, obj2, obj3);
	/// 
	/// // once added, we should be able to get it from the cache later on
	/// myCache.Get(obj1.PrimaryKey);
	/// myCache.Get(obj2.PrimaryKey);
	/// myCache.Get(obj3.PrimaryKey);
	/// 
	/// // in addition, we can add secondary keys to allow for better inner lookup performance. In
	/// // this case, lets add a secondary key referencing the SomeData string.
	/// var someDataKey = myCache.AddSecondaryKey(m => m.SomeData);
	/// 
	/// var foos = someDataKey.Get("Foo"); // foos would return (obj1, obj3)
	/// var bars = someDataKey.Get("Bar"); // bars would return (obj2)
	/// </code>
	/// If secondary keys are not being used for lookups, its more performant to use normal Get(ref) calls.
	/// </summary>
	/// <typeparam name="TCachedObjectType">Some Type T from which to cache object instances of T.</typeparam>
	/// <typeparam name="TPrimaryKeyType">Any arbitrary object type used as the key in the cache.</typeparam>
	public sealed class Cache<TCachedObjectType, TPrimaryKeyType> : IDisposable where TCachedObjectType : class
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="allalor.common.caching.Cache`2"/> class.
		/// </summary>
		/// <param name="primaryKeySelector">Primary key selector.</param>
		public Cache(Func<TCachedObjectType, TPrimaryKeyType> primaryKeySelector) {
			this.PrimaryKeySelector = primaryKeySelector;

			this.cache = new Dictionary<TPrimaryKeyType, TCachedObjectType>();
			this.secondaries = new List<SecondaryKeyBase>();
		}

		/// <summary>
		/// Gets the primary key value selector.
		/// </summary>
		/// <value>The primary key value selector.</value>
		public Func<TCachedObjectType, TPrimaryKeyType> PrimaryKeySelector { get; private set; }


		#region IDisposable
		/// <summary>
		/// Releases all resources used by this <see cref="allalor.common.caching.Cache`2"/> object.
		/// </summary>
		public void Dispose() {
			if (this.cache != null) {
				this.Clear();
				this.cache = null;
			}

			PrimaryKeySelector = null;

			if (this.secondaries != null) {
				foreach (SecondaryKeyBase secondaryKey in this.secondaries) {
					secondaryKey.Dispose();
				}
				this.secondaries.Clear();
				this.secondaries = null;
			}
		}
		#endregion
		#region Batch Support
		/// <summary>
		/// Creates a new batch lookup on this cache.
		/// </summary>
		/// <returns>The batch.</returns>
		public BatchGet CreateBatch() {
			return new BatchGet();
		}

		public sealed class BatchGet : IDisposable {
			private IEnumerable<TCachedObjectType> result;

			internal BatchGet() {
			}

			public List<TCachedObjectType> Result {
				get {
					if (this.result == null) {
						return new List<TCachedObjectType>(0);
					} else {
						return this.result.ToList();
					}
				}
			}

			public void Dispose() {
				this.result = null;
			}

			public BatchGet AddConstraint<TKeyType>(SecondaryKey<TKeyType> key, TKeyType value) {
				if (key == null) {
					throw new ArgumentNullException("key");
				}

				List<TCachedObjectType> results = key.Get(value);

				if (this.result == null) {
					this.result = results;
				} else {
					this.result = this.result.Intersect(results);
				}

				return this;
			}

		}
		#endregion

		#region Indexer Support
		/// <summary>
		/// Gets or sets the <see cref="Cache{TCachedObjectType, TPrimaryKeyType}"/> with the specified primaryKey.
		/// 
		/// Setting the cached object, just calls Put for behavioral consistency.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		public TCachedObjectType this[TPrimaryKeyType primaryKey] {
			get {
				return this.Get(primaryKey);
			}

			set {
				this.Put(value);
			}
		}

		/// <summary>
		/// Gets the cached value from the specified primary key.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		public TCachedObjectType Get(TPrimaryKeyType primaryKey) {
			TCachedObjectType rtObj;
			if (this.cache.TryGetValue(primaryKey, out rtObj)) {
				return rtObj;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Sorts the specified list using the primary key value, via the default comparer.
		/// </summary>
		/// <param name="toSort">To sort.</param>
		public void SortOnPrimaryKey(List<TCachedObjectType> toSort) {
			SortOnPrimaryKey(toSort, Comparer<TPrimaryKeyType>.Default);
		}

		/// <summary>
		/// Sorts the specified list using the primary key value, via the specified comparer.
		/// </summary>
		/// <param name="toSort">To sort.</param>
		/// <param name="comparer">Comparer.</param>
		public void SortOnPrimaryKey(List<TCachedObjectType> toSort, IComparer<TPrimaryKeyType> comparer) {
			if (toSort == null) {
				throw new ArgumentNullException("toSort");
			}
			if (comparer == null) {
				throw new ArgumentNullException("comparer");
			}

			toSort.Sort((a, b) => {
				// if comparing by ID with a's and b's actual ID value; don't want to use a secondary key.
				return comparer.Compare(this.PrimaryKeySelector(a), this.PrimaryKeySelector(b));
			});
		}
		#endregion
		#region Secondary Keys
		/// <summary>
		/// Adds a secondary key to the cache.
		/// </summary>
		/// <param name="selector">Secondary key value selector.</param>
		public SecondaryKey<TKeyType> AddSecondaryKey<TKeyType>(Func<TCachedObjectType, TKeyType> selector) {
			return this.AddSecondaryKey(selector, SecondaryKey<TKeyType>.DEFAULT_VALIDATOR);
		}

		/// <summary>
		/// Adds the secondary key with the specified validator.
		/// </summary>
		/// <returns>The secondary key.</returns>
		/// <param name="selector">Selector.</param>
		/// <param name="validator">Validator.</param>
		public SecondaryKey<TKeyType> AddSecondaryKey<TKeyType>(Func<TCachedObjectType, TKeyType> selector, Func<TCachedObjectType, bool> validator) {
			return this.AddSecondaryKey(selector, validator, EqualityComparer<TKeyType>.Default);
		}

		public SecondaryKey<TKeyType> AddSecondaryKey<TKeyType>(Func<TCachedObjectType, TKeyType> selector, IEqualityComparer<TKeyType> equalityComparer) {
			return this.AddSecondaryKey(selector, SecondaryKey<TKeyType>.DEFAULT_VALIDATOR, equalityComparer);
		}

		/// <summary>
		/// Adds the secondary key with the specified validator.
		/// </summary>
		/// <returns>The secondary key.</returns>
		/// <param name="selector">Selector.</param>
		/// <param name="validator">Validator.</param>
		public SecondaryKey<TKeyType> AddSecondaryKey<TKeyType>(Func<TCachedObjectType, TKeyType> selector, Func<TCachedObjectType, bool> validator, IEqualityComparer<TKeyType> equalityComparer) {
			var secondaryKey = new SecondaryKey<TKeyType>(this.cache, selector, equalityComparer, validator);
			secondaryKey.Put(this.cache.Values);

			this.secondaries.Add(secondaryKey);

			return secondaryKey;
		}

		/// <summary>
		/// Removes a secondary key from the cache, thus stopping durther cache association.
		/// </summary>
		/// <param name="key">Key.</param>
		public void RemoveSecondaryKey(SecondaryKeyBase key) {
			if (key == null) {
				throw new ArgumentNullException("key");
			}

			if (!this.ContainsSecondaryKey(key)) {
				throw new ArgumentException("Specified key is not associated with this cache.", "key");
			}

			key.Dispose();
			
			this.secondaries.Remove(key);
		}

		/// <summary>
		/// Determines whether the specified key is a secondary key for this cache.
		/// </summary>
		/// <returns><c>true</c> if this instance contains secondary key the specified key; otherwise, <c>false</c>.</returns>
		/// <param name="key">Key.</param>
		public bool ContainsSecondaryKey(SecondaryKeyBase key) {
			if (key == null) {
				throw new ArgumentNullException("key");
			}

			return this.secondaries.Contains(key);
		}
		#endregion
		#region Upsert
		/// <summary>
		/// Inserts or updates the specified objects in the cache.
		/// 
		/// If the object already exists in the cache, the cached obj is discarded and the
		/// new instance is used. If the object is *new* to the cache, the object is simple inserted.
		/// </summary>
		/// <param name="objects">Objects.</param>
		/// <exception cref="T:System.ArgumentNullException">If objects is null</exception>
		public void Upsert(params TCachedObjectType[] objects) {
			if (objects == null) {
				throw new ArgumentNullException("objects");
			}

			if (objects.Length == 1) {
				this.UpsertImpl(objects[0]);
			} else {
				this.Upsert((IEnumerable<TCachedObjectType>)objects);
			}

		}

		public void Upsert(IEnumerable<TCachedObjectType> objects) {
			if (objects == null) {
				throw new ArgumentNullException("objects");
			}

			foreach (TCachedObjectType obj in objects) {
				this.UpsertImpl(obj);
			}
		}

		private void UpsertImpl(TCachedObjectType obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}

			bool isUpdate = false;
			TPrimaryKeyType primaryKey = this.PrimaryKeySelector(obj);
			TCachedObjectType removed = null;

			// remove if we already have it
			if (this.cache.TryGetValue(primaryKey, out removed)) {
				isUpdate = true;

				this.cache.Remove(primaryKey);
			}

			// re-add with new value
			this.cache.Add(primaryKey, obj);

			foreach (SecondaryKeyBase key in this.secondaries) {
				// the same instance changed in place no longer gives the key it was filed under: rebuild the key
				if (isUpdate && removed == obj) {
					key.Refresh();
					continue;
				}

				if (isUpdate) {
					key.Remove(removed);
				}

				key.Put(obj);
			}

		}
		#endregion
		#region Put
		/// <summary>
		/// Puts an object into the cache.
		///
		/// Throws an exception if the object already exists in the cache.
		/// </summary>
		/// <param name="objects">Objects.</param>
		/// <exception cref="ArgumentNullException">If objects is null, or any item within is null.</exception>
		/// <exception cref="ArgumentException">If object already exists.</exception>
		public void Put(params TCachedObjectType[] objects) {
			if (objects == null) {
				throw new ArgumentNullException("objects");
			}

			if (objects.Length == 1) {
				this.PutImpl(objects[0]);
			} else {
				this.Put((IEnumerable<TCachedObjectType>)objects);
			}

		}

		public void Put(IEnumerable<TCachedObjectType> objects) {
			if (objects == null) {
				throw new ArgumentNullException("objects");
			}

			foreach (TCachedObjectType obj in objects) {
				this.PutImpl(obj);
			}
		}

		private void PutImpl(TCachedObjectType obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}

			TPrimaryKeyType primaryKey = this.PrimaryKeySelector(obj);
			if (primaryKey == null) {
				throw new InvalidOperationException("Primary Key value selector returned null");
			}

			TCachedObjectType existing;
			if (this.cache.TryGetValue(primaryKey, out existing)) {
				if (!object.ReferenceEquals(existing, obj)) {
					throw new ArgumentException("A different object with the same primary key already exists in cache.", "obj");
				}

				// another reference, but its completly identical - just return
				return;
			}

			this.cache.Add(primaryKey, obj);

			foreach (SecondaryKeyBase key in this.secondaries) {
				key.Put(obj);
			}
		}
		#endregion
		#region Remove
		/// <summary>
		/// Remove an object from the cache which has the specified key
		/// </summary>
		/// <param name="key">Key to remove.</param>
		public void Remove(TPrimaryKeyType key) {
			TCachedObjectType removed;
			if (this.cache.TryGetValue(key, out removed)) {
				this.cache.Remove(key);
				foreach (SecondaryKeyBase secondaryKey in this.secondaries) {
					secondaryKey.Remove(removed);
				}
			}
		}

		/// <summary>
		/// Removes the objects identified by the specified keys.
		/// </summary>
		/// <param name="primaryKeys">Primary keys.</param>
		/// <exception cref="ArgumentNullException">primaryKeys is null</exception>
		public void Remove(IEnumerable<TPrimaryKeyType> primaryKeys) {
			if (primaryKeys == null) {
				throw new ArgumentNullException("primaryKeys");
			}

			foreach (TPrimaryKeyType primaryKey in primaryKeys) {
				this.Remove(primaryKey);
			}
		}

		/// <summary>
		/// Remove the specified object from the cache.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <exception cref="ArgumentNullException">obj is null</exception>
		public void Remove(TCachedObjectType obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}

			TPrimaryKeyType primaryKey = this.PrimaryKeySelector(obj);
			this.Remove(primaryKey);
		}

		/// <summary>
		/// Remove the specified objects from the cache.
		/// </summary>
		/// <param name="objects">Objects.</param>
		public void Remove(IEnumerable<TCachedObjectType> objects) {
			foreach (TCachedObjectType obj in objects) {
				this.Remove(obj);
			}
		}
		#endregion
		#region Query Operations
		/// <summary>
		/// Gets the key collection associated with this cache.
		/// </summary>
		/// <value>The keys.</value>
		public Dictionary<TPrimaryKeyType, TCachedObjectType>.KeyCollection Keys {
			get { return this.cache.Keys; }
		}

		/// <summary>
		/// Gets the value collection associated with this cache.
		/// </summary>
		/// <value>The values.</value>
		public Dictionary<TPrimaryKeyType, TCachedObjectType>.ValueCollection Values {
			get { return this.cache.Values; }
		}
		/// <summary>
		/// Gets the number of elements that are in the cache.
		/// </summary>
		/// <value>The count.</value>
		public int Count {
			get { return this.cache.Count; }
		}

		/// <summary>
		/// Determines whether this cache contains the specified key.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the key; otherwise, <c>false</c>.</returns>
		/// <param name="key">Key.</param>
		public bool ContainsKey(TPrimaryKeyType key) {
			return this.cache.ContainsKey(key);
		}

		/// <summary>
		/// Determines whether this cache contains the specified key, by using the primary key value selector.
		/// 
		/// Useful for when the primary key does not exist on the type its caching.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified obj; otherwise, <c>false</c>.</returns>
		/// <param name="obj">Object.</param>
		public bool ContainsKey(TCachedObjectType obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}

			return this.ContainsKey(this.PrimaryKeySelector(obj));
		}

		/// <summary>
		/// Determines whether this instance contains the specified obj.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified obj; otherwise, <c>false</c>.</returns>
		/// <param name="obj">Object.</param>
		public bool ContainsValue(TCachedObjectType obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}

			return this.cache.ContainsValue(obj);
		}

		#endregion
		#region Cleanup
		/// <summary>
		/// Removes all objects, regardless of lifetime from the cache.
		/// </summary>
		public void Clear() {
			this.cache.Clear();

			foreach (SecondaryKeyBase myKey in this.secondaries) {
				myKey.Clear();
			}
		}
		#endregion
		#region Internal Types
		public sealed class SecondaryKey<TSecondaryKeyType> : SecondaryKeyBase {
			internal SecondaryKey(Dictionary<TPrimaryKeyType, TCachedObjectType> primaryCacheReference, Func<TCachedObjectType, TSecondaryKeyType> secondaryKeyValueSelector, IEqualityComparer<TSecondaryKeyType> equalityComparer, Func<TCachedObjectType, bool> validator) {

				if (primaryCacheReference == null) {
					throw new ArgumentNullException("primaryCacheReference");
				}
				if (secondaryKeyValueSelector == null) {
					throw new ArgumentNullException("secondaryKeyValueSelector");
				}

				if (validator == null) {
					validator = SecondaryKey<TSecondaryKeyType>.DEFAULT_VALIDATOR;
				}

				if (equalityComparer == null) {
					equalityComparer = EqualityComparer<TSecondaryKeyType>.Default;
				}

				this.primaryCacheReference = primaryCacheReference;
				this.Validator = validator;
				this.SecondaryKeyValueSelector = secondaryKeyValueSelector;
				this.EqualityComparer = equalityComparer;

				this.cache = new Dictionary<TSecondaryKeyType, List<TCachedObjectType>>();
			}

			#region Dispose
			internal override void Dispose() {
				this.SecondaryKeyValueSelector = null;
				this.EqualityComparer = null;
				this.Validator = null;

				if (this.cache != null) {
					this.cache.Clear();
				}
				this.cache = null;
			}
			#endregion
			#region Lookups
			/// <summary>
			/// Gets the <see cref="allalor.common.caching.Cache`2+SecondaryKey`1"/> with the specified key.
			/// </summary>
			/// <param name="key">Key.</param>
			public List<TCachedObjectType> this[TSecondaryKeyType key] {
				get { return this.Get(key); }
			}

			/// <summary>
			/// Gets the key collection.
			/// </summary>
			/// <value>The keys.</value>
			public Dictionary<TSecondaryKeyType, List<TCachedObjectType>>.KeyCollection Keys {
				get { return this.cache.Keys; }
			}

			/// <summary>
			/// The number of items in the secondary key. In most cases, this will be <= the number of items in the cache.
			/// </summary>
			public int Count {
				get { return this.cache.Count; }
			}

			#endregion

			#region Secondary Key
			/// <summary>
			/// Gets or sets the secondary key value selector
			/// </summary>
			/// <value>The secondary key value selector.</value>
			public Func<TCachedObjectType, TSecondaryKeyType> SecondaryKeyValueSelector { get; private set; }

			/// <summary>
			/// Gets or sets the equality comparer.
			/// 
			/// Default comparer is used if none is specified.
			/// </summary>
			/// <value>The equality comparer.</value>
			public IEqualityComparer<TSecondaryKeyType> EqualityComparer { get; private set; }

			/// <summary>
			/// Gets or sets the validator.
			/// </summary>
			/// <value>The validator.</value>
			public Func<TCachedObjectType, bool> Validator { get; private set; }
			#endregion

			#region Refresh
			public override void Refresh() {
				this.cache.Clear();

				foreach (TCachedObjectType obj in this.primaryCacheReference.Values) {
					if (this.Validator == SecondaryKey<TSecondaryKeyType>.DEFAULT_VALIDATOR || this.Validator(obj)) {
						TSecondaryKeyType secondaryKey = this.SecondaryKeyValueSelector(obj);
						List<TCachedObjectType> secondaryKeyContainer = this.GetContainer(secondaryKey);

						secondaryKeyContainer.Add(obj);
					}
				}
			}
			#endregion
			#region Put
			internal override void Put(TCachedObjectType obj) {
				if (this.Validator != SecondaryKey<TSecondaryKeyType>.DEFAULT_VALIDATOR && !this.Validator(obj)) {
					// won't support this item in our secondary key
					return;
				}

				TSecondaryKeyType secondaryKey = this.SecondaryKeyValueSelector(obj);
				if (secondaryKey == null) {
					throw new InvalidOperationException("Secondary Key value selector returned null.");
				}

				List<TCachedObjectType> container = this.GetContainer(secondaryKey);

				container.Add(obj);
			}

			internal override void Put(IEnumerable<TCachedObjectType> objects) {
				var enumerable = objects;
				if (this.Validator != SecondaryKey<TSecondaryKeyType>.DEFAULT_VALIDATOR) {
					enumerable = enumerable.Where(this.Validator);
				}

				IEnumerable<IGrouping<TSecondaryKeyType, TCachedObjectType>> grouped = enumerable.GroupBy(this.SecondaryKeyValueSelector);

				foreach (IGrouping<TSecondaryKeyType, TCachedObjectType> the_group in grouped) {
					List<TCachedObjectType> container = this.GetContainer(the_group.Key);

					container.AddRange(the_group);
				}
			}

			private List<TCachedObjectType> GetContainer(TSecondaryKeyType key) {
				return GetContainerFromDictionary(key, this.cache);
			}

			static private List<TCachedObjectType> GetContainerFromDictionary(TSecondaryKeyType key, Dictionary<TSecondaryKeyType, List<TCachedObjectType>> from) {
				List<TCachedObjectType> container;
				if (!from.TryGetValue(key, out container)) {
					container = new List<TCachedObjectType>();
					from.Add(key, container);
				}

				return container;
			}
			#endregion
			#region Remove
			internal override void Remove(TCachedObjectType obj) {
				if (this.Validator != SecondaryKey<TSecondaryKeyType>.DEFAULT_VALIDATOR && !this.Validator(obj)) {
					// wasn't supported to begin with, just ignore
					return;
				}

				TSecondaryKeyType secondaryKey = this.SecondaryKeyValueSelector(obj);

				if (this.cache.ContainsKey(secondaryKey)) {
					List<TCachedObjectType> container = this.GetContainer(secondaryKey);
					container.Remove(obj);

					// if nothing remains for this ref key, clear it out
					if (!container.Any()) {
						this.cache.Remove(secondaryKey);
					}
				}
			}

			internal override void Remove(IEnumerable<TCachedObjectType> objects) {
				var enumerable = objects;
				if (this.Validator != SecondaryKey<TSecondaryKeyType>.DEFAULT_VALIDATOR) {
					enumerable = enumerable.Where(this.Validator);
				}

				IEnumerable<IGrouping<TSecondaryKeyType, TCachedObjectType>> grouped = enumerable.GroupBy(this.SecondaryKeyValueSelector);

				foreach (IGrouping<TSecondaryKeyType, TCachedObjectType> the_group in grouped) {
					if (this.cache.ContainsKey(the_group.Key)) {
						List<TCachedObjectType> container = this.GetContainer(the_group.Key);

						foreach (TCachedObjectType item in the_group) {
							container.Remove(item);
						}

						// if nothing remains for this ref key, clear it out
						if (!container.Any()) {
							this.cache.Remove(the_group.Key);
						}
					}
				}
			}
			#endregion
			#region Query Operations
			/// <summary>
			/// Gets all items matching a specified secondary key.
			/// </summary>
			/// <param name="searchFor">Search for.</param>
			public List<TCachedObjectType> Get(TSecondaryKeyType searchFor) {
				if (Object.Equals(this.EqualityComparer, EqualityComparer<TSecondaryKeyType>.Default)) {
					List<TCachedObjectType> container;
					return this.cache.TryGetValue(searchFor, out container) ? container.ToList() : new List<TCachedObjectType>();
				} else {
					var retVal = new List<TCachedObjectType>();

					foreach (var kvp in this.cache) {
						if (this.EqualityComparer.Equals(kvp.Key, searchFor)) {
							retVal.AddRange(kvp.Value);
						}
					}
					return retVal;
				}
			}
			#endregion
			#region Cleanup
			internal override void Clear() {
				this.cache.Clear();
			}
			#endregion

			private Dictionary<TSecondaryKeyType, List<TCachedObjectType>> cache;
			private Dictionary<TPrimaryKeyType, TCachedObjectType> primaryCacheReference;

			internal static readonly Func<TCachedObjectType, bool> DEFAULT_VALIDATOR = _ => true;
		}

		public abstract class SecondaryKeyBase {
			#region Polymorphic Implementations (type specific internals)

			internal abstract void Put(TCachedObjectType obj);
			internal abstract void Put(IEnumerable<TCachedObjectType> objects);

			internal abstract void Remove(TCachedObjectType obj);
			internal abstract void Remove(IEnumerable<TCachedObjectType> objects);
			internal abstract void Clear();

			internal abstract void Dispose();

			#endregion

			#region Refresh
			public abstract void Refresh();
			#endregion
		}
		#endregion

		private List<SecondaryKeyBase> secondaries;
		private Dictionary<TPrimaryKeyType, TCachedObjectType> cache;
	}
}
