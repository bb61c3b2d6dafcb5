// Replacement for LoopScrollRect (UnityEngine.UI.LoopScrollRect): a small working recycling list, not the real package.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    // Cells are copies of Cell, laid out here (not by the content's layout group) with the content's
    // GridLayoutGroup or VerticalLayoutGroup padding and spacing: lines of cells along the scroll axis
    // (vertical unless only horizontal is on), one cell a line, or the grid's constraintCount when its
    // constraint fixes the count across (columns for vertical, rows for horizontal). Raw index k sits in
    // line k / perLine; a looped list's lines go on for ever both ways and hands CellCallback k modulo
    // totalCount; a list that isn't looped keeps its content within its lines.
    public class LoopScrollRect : ScrollRect {
        public delegate void UpdateCellCallback(Transform cell, int index);

        public bool isLoop = true;
        public int totalCount;
        public Transform Cell;
        public UpdateCellCallback CellCallback;

        readonly SortedDictionary<int, Transform> m_Cells = new SortedDictionary<int, Transform>(); // raw index -> live cell
        bool m_Filled;
        bool m_Scrolling;
        float m_Target, m_Speed;

        // Fills the viewport with cells from index offset, the line holding it at the viewport's start
        // (after the content's start padding). Not looped, the content stays within the lines, so an
        // offset near the end starts earlier. fillViewRect is accepted: the viewport is always filled.
        public void RefillCells(int offset = 0, bool fillViewRect = false) {
            if (!Ready(true)) return;
            m_Scrolling = false;
            var old = new List<Transform>(m_Cells.Values);
            m_Cells.Clear();
            m_Filled = true;
            var g = Geometry();
            SetOffset(Clamp(FloorDiv(offset, g.perLine) * g.step, g));
            Recycle(old);
        }

        // Hands each live cell to CellCallback again.
        public void RefreshCells() {
            foreach (var kv in new List<KeyValuePair<int, Transform>>(m_Cells))
                if (kv.Value != null && CellCallback != null) CellCallback(kv.Value, Wrap(kv.Key));
        }

        // Destroys the live cells; the list stays empty until RefillCells.
        public void ClearCells() {
            foreach (var cell in m_Cells.Values) if (cell != null) DestroyImmediate(cell.gameObject);
            m_Cells.Clear();
            m_Filled = false;
            m_Scrolling = false;
        }

        // Moves the content at speed units a second, in the layout pass, until cell index is at the
        // viewport's start (as RefillCells puts it).
        public void SrollToCell(int index, float speed) {
            if (speed <= 0) { Debug.LogError("SrollToCell: speed must be above 0, not " + speed); return; }
            if (!isLoop && (index < 0 || index >= totalCount)) { Debug.LogError("SrollToCell: no cell " + index + " of " + totalCount); return; }
            if (!Ready(true)) return;
            m_Target = FloorDiv(index, Geometry().perLine) * Geometry().step;
            m_Speed = speed;
            m_Scrolling = true;
        }

        // A drag takes over from SrollToCell.
        public override void OnBeginDrag(PointerEventData eventData) {
            m_Scrolling = false;
            base.OnBeginDrag(eventData);
        }

        internal override bool OwnsContentLayout { get { return m_Filled && m_Cells.Count > 0; } }

        // The layout pass: the SrollToCell move, the bounds of a list that isn't looped, then recycling.
        internal override void StepCells() {
            if (!Ready(false)) return;
            var g = Geometry();
            if (m_Scrolling) {
                float target = Clamp(m_Target, g);
                float next = Mathf.MoveTowards(Offset(), target, m_Speed * Time.deltaTime);
                SetOffset(next);
                if (next == target) m_Scrolling = false;
            }
            if (!m_Filled) return;
            SetOffset(Clamp(Offset(), g));
            Recycle(new List<Transform>());
        }

        struct Geo {
            public bool vert;
            public Vector2 cell, spacing;
            public RectOffset pad;
            public int perLine;
            public float step, start, end, length;   // along the scroll axis: line step, start and end padding, viewport length
        }

        Geo Geometry() {
            var g = new Geo { vert = vertical || !horizontal };
            var rt = Cell as RectTransform;
            g.cell = rt != null ? rt.rect.size : new Vector2(100, 100);
            var grid = content.GetComponent<GridLayoutGroup>();
            var list = content.GetComponent<VerticalLayoutGroup>();
            g.spacing = grid != null ? grid.spacing : list != null ? new Vector2(0, list.spacing) : Vector2.zero;
            g.pad = (grid != null ? grid.padding : list != null ? list.padding : null) ?? new RectOffset();
            g.perLine = 1;
            if (grid != null && grid.constraint == (g.vert ? GridLayoutGroup.Constraint.FixedColumnCount : GridLayoutGroup.Constraint.FixedRowCount))
                g.perLine = Mathf.Max(1, grid.constraintCount);
            g.step = g.vert ? g.cell.y + g.spacing.y : g.cell.x + g.spacing.x;
            g.start = g.vert ? g.pad.top : g.pad.left;
            g.end = g.vert ? g.pad.bottom : g.pad.right;
            g.length = g.vert ? ViewRect.rect.height : ViewRect.rect.width;
            return g;
        }

        bool Ready(bool log) {
            string fault = content == null ? "no content" : Cell == null ? "no Cell" : null;
            if (fault == null && Geometry().step <= 0) fault = "cells of no size";
            if (fault != null && log) Debug.LogError(name + ": LoopScrollRect has " + fault);
            return fault == null;
        }

        // How far the content has moved past the viewport's start: down for vertical, right for horizontal.
        float Offset() {
            var view = ViewRect;
            var origin = SpaceOf(content, view);
            return vertical || !horizontal ? origin.y + content.rect.yMax - view.rect.yMax : view.rect.xMin - (origin.x + content.rect.xMin);
        }

        void SetOffset(float value) {
            float d = value - Offset();
            content.anchoredPosition += vertical || !horizontal ? new Vector2(0, d) : new Vector2(-d, 0);
        }

        int Lines { get { return Geometry().perLine > 0 ? Mathf.CeilToInt(totalCount / (float)Geometry().perLine) : 0; } }

        // A looped list has no bounds; otherwise from 0 to where the last line's end padding meets the
        // viewport's end.
        float Clamp(float offset, Geo g) {
            if (isLoop) return offset;
            int lines = Lines;
            float extent = g.start + g.end + (lines > 0 ? lines * g.step - (g.vert ? g.spacing.y : g.spacing.x) : 0);
            return Mathf.Clamp(offset, 0, Mathf.Max(0, extent - g.length));
        }

        // The raw indexes of the cells that the viewport shows, in order.
        List<int> Visible(Geo g) {
            var list = new List<int>();
            if (totalCount <= 0) return list;
            float offset = Offset(), size = g.vert ? g.cell.y : g.cell.x;
            int first = Mathf.FloorToInt((offset - g.start - size) / g.step + 0.001f) + 1;
            int last = Mathf.CeilToInt((offset + g.length - g.start) / g.step - 0.001f) - 1;
            if (!isLoop) { first = Mathf.Max(first, 0); last = Mathf.Min(last, Lines - 1); }
            for (int line = first; line <= last; line++)
                for (int k = line * g.perLine; k < (line + 1) * g.perLine; k++)
                    if (isLoop || k < totalCount) list.Add(k);
            return list;
        }

        // Keeps the cells that stay in view, reuses the others (and the spare ones given) for the
        // indexes that came into view, makes copies of Cell when short and destroys what is left over.
        void Recycle(List<Transform> spare) {
            var g = Geometry();
            var visible = Visible(g);
            var wanted = new HashSet<int>(visible);
            foreach (var kv in new List<KeyValuePair<int, Transform>>(m_Cells)) {
                if (kv.Value != null && wanted.Contains(kv.Key)) continue;
                m_Cells.Remove(kv.Key);
                if (kv.Value != null) spare.Add(kv.Value);
            }
            spare.RemoveAll(c => c == null);
            var fresh = new List<int>();
            foreach (int k in visible) {
                if (m_Cells.ContainsKey(k)) continue;
                Transform cell;
                if (spare.Count > 0) { cell = spare[spare.Count - 1]; spare.RemoveAt(spare.Count - 1); }
                else cell = Instantiate(Cell.gameObject, content).transform;
                m_Cells[k] = cell;
                fresh.Add(k);
            }
            foreach (var cell in spare) DestroyImmediate(cell.gameObject);
            foreach (var kv in m_Cells) {
                var cell = kv.Value as RectTransform;
                if (kv.Value.parent != content) kv.Value.SetParent(content);
                kv.Value.SetAsLastSibling();
                if (cell == null) continue;
                int line = FloorDiv(kv.Key, g.perLine), across = kv.Key - line * g.perLine;
                float left = g.pad.left + (g.vert ? across : line) * (g.cell.x + g.spacing.x);
                float top = g.pad.top + (g.vert ? line : across) * (g.cell.y + g.spacing.y);
                LayoutGroup.PlaceTopLeft(cell, left, top, g.cell);
            }
            foreach (int k in fresh) {
                if (!m_Cells.TryGetValue(k, out var cell) || cell == null) continue;
                cell.gameObject.SetActive(true);
                if (CellCallback != null) CellCallback(cell, Wrap(k));
            }
        }

        int Wrap(int raw) { return isLoop && totalCount > 0 ? ((raw % totalCount) + totalCount) % totalCount : raw; }

        static int FloorDiv(int a, int b) { return a >= 0 ? a / b : -((-a + b - 1) / b); }
    }
}
