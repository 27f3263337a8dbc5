/*
 * Holds an object paired with an integer index, both set once by the constructor and readable but
 * not settable from outside.
 */
using System;
using System.Windows.Forms;

namespace SYLAVIO.UI.Components {
	public class CheckItem {
        private object item;
		private int index;

		public object Item {
			get {
				return this.item;
			}
			private set {
				this.item = value;
			}
		}

		public int Index {
			get {
				return this.index;
			}
			private set {
				this.index = value;
			}
		}

		/// <summary>
		/// A null item or negative index is stored unchecked.
		/// </summary>
		public CheckItem(object item, int index) {
			this.Item = item;
			this.Index = index;
		}
	}
}
