/*
 * Produces reproducible pseudo-random numbers. RandomObj wraps System.Random and counts its draws
 * in TimeCalled. RandomUtils keeps one static master generator and derives child seeds from its
 * seed. UnityRandom exposes one shared child generator. Setting RandomUtils.Seed reseeds the
 * master, the UnityRandom generator and every still-alive child made by CreateNewRandomObj, so
 * after a Seed set and ResetObjCount, the same order of calls gives the same numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.garrarel.carcassonne
{
	public class UnityRandom
	{
		private static readonly RandomUtils.RandomObj m_RandomObj = new RandomUtils.RandomObj();

		public static RandomUtils.RandomObj Value
		{
			get { return m_RandomObj; }
		}
	}

	public class RandomUtils
	{
		public class RandomObj
		{
			private System.Random m_random;
			/// <summary>
			/// Counts draws since the last reseed; it is public and writable, and ResetObjCount
			/// clears it on the master.
			/// </summary>
			public int TimeCalled = 0;
			/// <summary>
			/// The initializer runs before either constructor body, so this time-based default of 0
			/// to 999 applies only to the parameterless constructor.
			/// </summary>
			private int m_seed = DateTime.Now.Millisecond;

			public RandomObj()
			{
				m_random = new System.Random(m_seed);
				TimeCalled = 0;
			}

			public RandomObj(int seed)
			{
				m_seed = seed;
				m_random = new System.Random(m_seed);
				TimeCalled = 0;
			}

			public int Seed
			{
				get { return m_seed; }
				set
				{
					m_seed = value;
					m_random = new System.Random(m_seed);
					TimeCalled = 0;
				}
			}

			public int NextInt()
			{
				TimeCalled++;
				return m_random.Next();
			}

			public int NextInt(int max)
			{
				TimeCalled++;
				return m_random.Next(max);
			}

			public int NextInt(int min, int max)
			{
				TimeCalled++;
				return m_random.Next(min, max);
			}

			public float NextFloat()
			{
				TimeCalled++;
				return (float)m_random.NextDouble();
			}

			/** Random number between min and max **/
			public float NextFloat(float min, float max)
			{
				TimeCalled++;
				// NextDouble lies in [0, 1), so the result lies in [min, max); for min 2, max 5
				// and a draw of 0.5 the result is 1.5 * 2 + ... precisely 3 * 0.5 + 2 = 3.5.
				double range = max - min;
				return (float)(range * m_random.NextDouble() + min);
			}

			/** Random number between 0 and max **/
			public float NextFloat(float max)
			{
				// TimeCalled is not incremented here because the delegated call already counts the
				// draw once.
				return NextFloat(0, max);
			}
		}

		static private RandomObj m_random = new RandomObj();
		static private int m_randomObjCount = 0;
		static private List<Eppy.Tuple<int, WeakReference>> m_instantiatedRandom = new List<Eppy.Tuple<int, WeakReference>>();

		static public int TimeCalled
		{
			get { return m_random.TimeCalled; }
		}

		static public int Seed
		{
			get { return m_random.Seed; }
			set
			{
				m_random.Seed = value;
				// UnityRandom always uses child index 101, so master seed S gives it S + 102 * 12
				// = S + 1224.
				UnityRandom.Value.Seed = GetChildSeed(101);

				//update existing random obj that are still alive
				for (int i = m_instantiatedRandom.Count - 1; i >= 0; i--)
				{
					// Walks backwards so RemoveAt does not shift entries that have not been
					// visited yet; dead weak references are pruned here.
					if (!m_instantiatedRandom[i].Item2.IsAlive)
					{
						m_instantiatedRandom.RemoveAt(i);
						continue;
					}

					var randomObj = m_instantiatedRandom[i].Item2.Target as RandomObj;
					if (randomObj == null)
					{
						m_instantiatedRandom.RemoveAt(i);
						continue;
					}

					// Each tracked generator is reseeded with the index it got at creation, which
					// reproduces its original seed relation.
					randomObj.Seed = GetChildSeed(m_instantiatedRandom[i].Item1);
				}
			}
		}

		static private int GetChildSeed(int index)
		{
			// Child seed for index 0 with master seed 1000 is 1012; for index 1 it is 1024.
			return m_random.Seed + (index + 1) * 12;
		}

		static public RandomObj CreateNewRandomObj(bool trackRndObj = true)
		{
			RandomObj rnd = new RandomObj();
			m_randomObjCount++;
			// Overrides the time-based seed from the constructor and resets TimeCalled through the
			// Seed setter.
			rnd.Seed = GetChildSeed(m_randomObjCount - 1);

			if (trackRndObj)
			{
				// A WeakReference lets the generator be collected; tracking alone does not keep it
				// alive.
				m_instantiatedRandom.Add(new Eppy.Tuple<int, WeakReference>(m_randomObjCount - 1, new WeakReference(rnd)));
			}

			return rnd;
		}

		static public void ResetObjCount()
		{
			// Later children reuse indexes from 0; already tracked generators keep their old
			// indexes.
			m_randomObjCount = 0;
			m_random.TimeCalled = 0;
		}

		static public int NextInt()
		{
			return m_random.NextInt();
		}

		static public int NextInt(int max)
		{
			return m_random.NextInt(max);
		}

		static public int NextInt(int min, int max)
		{
			return m_random.NextInt(min, max);
		}

		static public float NextFloat()
		{
			return m_random.NextFloat();
		}

		static public float NextFloat(float min, float max)
		{
			return m_random.NextFloat(min, max);
		}

		/** Random number between 0 and max**/
		static public float NextFloat(float max)
		{
			return m_random.NextFloat(max);
		}

		static public T GetRandom<T>(List<T> targets)
		{
			//check for empty list
			if (null == targets || targets.Count == 0)
			{
				return default(T);
			}

			// The upper bound is exclusive, so the index is always within the list; null or empty
			// lists return default(T) without a draw.
			int index = NextInt(0, targets.Count);

			return targets[index];
		}

		static public T GetRandomUnity<T>(List<T> targets)
		{
			//check for empty list
			if (null == targets || targets.Count == 0)
			{
				return default(T);
			}


			// Draws from the UnityRandom generator, so the master sequence does not advance.
			int index = UnityRandom.Value.NextInt(targets.Count);

			return targets[index];
		}

		public RandomUtils()
		{
		}
	}
}
