namespace Genesis.Presentation.Paylines {

    /// <summary>
    /// How PaylineController.ShowLine draws a win: only the winning part of the line (when given),
    /// or always the whole line.
    /// </summary>
    public enum EShowPaylineMode {
        E_ShowPartOfLine,
        E_ShowAll
    }
}
