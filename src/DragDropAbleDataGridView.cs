/*
 * A DataGridView that lets the user drag the current row once the left button moves outside a
 * small box around the press point. It reports Move for a dragged row and Copy for dropped files.
 * It also works around Mono mouse handling: focus on click, right-click selection, row-header
 * clicks and column-header double clicks. OnMouseDown sets the drag box and OnMouseMove reads it.
 * The drop itself is left to DragDrop event subscribers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Week_Scheduler {
	// Перетаскивание и копирование внутри одного грида
	class DragDropAbleDataGridView: DataGridView {
		/// <summary>
		/// Recomputed on each single click; Rectangle.Empty means the press hit no row, so no drag
		/// may start.
		/// </summary>
		Rectangle dragBoxFromMouseDown = new Rectangle( new Point( 0, 0 ), SystemInformation.DragSize );
		/// <summary>
		/// True when the Mono.Runtime type exists; the workarounds below run only then.
		/// </summary>
		static readonly bool mono = Type.GetType( "Mono.Runtime" ) != null;

		protected override void OnDataSourceChanged( EventArgs e ) {
			// The row position is saved because rebinding resets the current cell, and it is
			// restored by index rather than by item.
			int currentIndex = this.CurrentRow == null ? 0 : this.CurrentRow.Index;
			base.OnDataSourceChanged( e );
			if( this.Rows.Count > 0 ) {
				this.CurrentCell = this.Rows[currentIndex].Cells[0];
			}
		}

		protected override void OnMouseDown( MouseEventArgs e ) {
			// под Mono щелчок не переводит фокус на грид, а без него не работают Delete и Ctrl+X/C/V
			if( !ContainsFocus ) {
				Focus();
			}
			// под Mono правый щелчок меняет выделение, а меню грида действует на выделенные строки
			if( mono && e.Button == MouseButtons.Right ) {
				return;
			}
			// под Mono щелчок по заголовку строки выделяет строку, но не делает ее текущей;
			// как и для ячейки, строка становится текущей до выделения, иначе сбросится выделение с Shift
			HitTestInfo hit = this.HitTest( e.X, e.Y );
			if( mono && e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader ) {
				// Keeps the current column (0 if none) and moves only the row, before base
				// handling applies the selection.
				SetCurrentCellAddressCore( CurrentCell == null ? 0 : CurrentCell.ColumnIndex, hit.RowIndex, false, true, false );
			}
			base.OnMouseDown( e );
			// Only single clicks update the box, so the second click of a double click keeps the
			// first one's box.
			if( e.Clicks == 1 ) {
				if( this.HitTest(e.X, e.Y).RowIndex >= 0) {
					// Example: with a 4x4 drag size and a press at (100,50), the box spans (98,48)
					// to (102,52).
					dragBoxFromMouseDown = new Rectangle( new Point( e.X - ( SystemInformation.DragSize.Width / 2 ),
						    e.Y - ( SystemInformation.DragSize.Height / 2 ) ), SystemInformation.DragSize );
				}
				else {
					dragBoxFromMouseDown = Rectangle.Empty;
				}
			}
		}

		// Mono не вызывает ColumnHeaderMouseDoubleClick: двойной щелчок по заголовку колонки передается здесь
		protected override void OnMouseDoubleClick( MouseEventArgs e ) {
			base.OnMouseDoubleClick( e );
			HitTestInfo hit = this.HitTest( e.X, e.Y );
			if( mono && hit.Type == DataGridViewHitTestType.ColumnHeader ) {
				// Row index -1 marks a header cell, as for header clicks raised by the grid
				// itself.
				OnColumnHeaderMouseDoubleClick( new DataGridViewCellMouseEventArgs( hit.ColumnIndex, -1, e.X, e.Y, e ) );
			}
		}

		// Файлы извне - копирование, своя строка - перемещение
		protected override void OnDragOver( DragEventArgs e ) {
			e.Effect = e.Data.GetDataPresent( DataFormats.FileDrop ) ? DragDropEffects.Copy :
				e.Data.GetDataPresent( typeof( DataGridViewRow ) ) ? DragDropEffects.Move : DragDropEffects.None;
			base.OnDragOver( e );
		}

		protected override void OnMouseMove( MouseEventArgs e ) {
			base.OnMouseMove( e );
			if( ( e.Button == MouseButtons.Left ) && ( dragBoxFromMouseDown != Rectangle.Empty ) &&
				!dragBoxFromMouseDown.Contains( e.X, e.Y ) ) {
				
					// The current row is the dragged data, and Move matches what OnDragOver
					// reports for a DataGridViewRow.
					this.DoDragDrop( this.CurrentRow, DragDropEffects.Move );
			}
		}
	}
}
