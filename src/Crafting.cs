/*
 * Holds a fixed list of crafting patterns and matches a 3x3 grid of item ids and counts against
 * it. The constructor fills vzory once. Craft walks that list from its last entry to its first and
 * asks Posun for nine shifted copies of each pattern. Each copy that fits on the grid goes to
 * Porovnaj for an exact cell-by-cell comparison, and the first copy that matches is returned. List
 * order therefore decides which pattern wins. FindVzItem is a separate lookup that searches the
 * same list from front to back by result id.
 */
using System.Collections.Generic;

/// <summary>
/// Trida s craftovanim
/// </summary>
public class Crafting {
    /// <summary>
    /// Seznam vzoru
    /// </summary>
    public List<VzItem> vzory = new List<VzItem>();
    /// <summary>
    /// Konstruktor naplni vzory
    /// </summary>
    public Crafting() {

        // Entry order matters. Craft tries the list from the end, so a later entry is tested
        // before an earlier one. FindVzItem scans from the start and returns the earliest entry
        // with a given result id. Reordering these lines can change both outcomes. The two leading
        // values follow the order of the two-argument call in Posun, which passes newcount before
        // newID.
        vzory.Add(new VzItem(4, 151, 168));
        vzory.Add(new VzItem(4, 155, 173));
        vzory.Add(new VzItem(4, 149, 165));
        vzory.Add(new VzItem(4, 153, 171));
        vzory.Add(new VzItem(4, 152, 169));
        vzory.Add(new VzItem(4, 150, 167));
        vzory.Add(new VzItem(4, 154, 172));
        // This entry and the five after it share one single-cell ingredient value but differ in
        // their second value. With only one occupied cell, the nine offsets Craft tries can place
        // it at several grid positions. The grid must hold that id there and nothing else.
        vzory.Add(new VzItem(4, 23, 151));
        vzory.Add(new VzItem(4, 23, 155));
        vzory.Add(new VzItem(4, 23, 149));
        vzory.Add(new VzItem(4, 23, 153));
        vzory.Add(new VzItem(4, 23, 154));
        vzory.Add(new VzItem(4, 23, 150));
        vzory.Add(new VzItem(4, 106, 152));
        vzory.Add(new VzItem(1, 105, 102));
        vzory.Add(new VzItem(5, 202, 47));
        vzory.Add(new VzItem(1, 202, 11));
        vzory.Add(new VzItem(1, 121, 174));
        vzory.Add(new VzItem(1, 120, 60));
        vzory.Add(new VzItem(1, 122, 175));
        vzory.Add(new VzItem(5, 121, 48));
        vzory.Add(new VzItem(5, 120, 50));
        vzory.Add(new VzItem(5, 122, 51));
        vzory.Add(new VzItem(4, 54, 49));
        vzory.Add(new VzItem(5, 40, 90));
        vzory.Add(new VzItem(2, 195, 41));
        vzory.Add(new VzItem(4, 200, 2));
        vzory.Add(new VzItem(4, 198, 55));
        vzory.Add(new VzItem(4, 199, 56));
        vzory.Add(new VzItem(4, 197, 54));
        vzory.Add(new VzItem(2, 196, 202));
        vzory.Add(new VzItem(2, 201, 57));
        // From here the entries pass four cell values instead of one, which selects a different
        // VzItem constructor. A value of -1 marks a cell that must be empty. Porovnaj requires the
        // grid id to equal the pattern id, so -1 matches only a grid cell whose id is also -1.
        vzory.Add(new VzItem(1, 15, 23, -1, 40, -1));
        vzory.Add(new VzItem(1, 63, 23, -1, 58, -1));
        vzory.Add(new VzItem(1, 509, 165, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 166, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 167, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 168, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 169, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 170, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 171, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 172, -1, 15, -1));
        vzory.Add(new VzItem(1, 509, 173, -1, 15, -1));
        // This entry and the next share a result and use the same two ingredients in different
        // positions. Matching only translates a pattern; Posun never mirrors or rotates it. So
        // each arrangement that should be accepted needs its own entry.
        vzory.Add(new VzItem(1, 147, 33, -1, 33, -1));
        vzory.Add(new VzItem(1, 147, 33, 33, -1, -1));
        vzory.Add(new VzItem(1, 186, 209, 209, 209, 209));
        // This entry and the seven after it list both orders of the same two ingredients for each
        // of four results. Porovnaj compares cell by cell, and a swap of two cells cannot be
        // reached by shifting.
        vzory.Add(new VzItem(1, 187, 189, 191, -1, -1));
        vzory.Add(new VzItem(1, 187, 191, 189, -1, -1));
        vzory.Add(new VzItem(1, 188, 184, 189, -1, -1));
        vzory.Add(new VzItem(1, 188, 189, 184, -1, -1));
        vzory.Add(new VzItem(1, 186, 184, 191, -1, -1));
        vzory.Add(new VzItem(1, 186, 191, 184, -1, -1));
        vzory.Add(new VzItem(1, 185, 189, 186, -1, -1));
        vzory.Add(new VzItem(1, 185, 186, 189, -1, -1));
        // Result values in this block recur in the following blocks with a different second value,
        // each as its own entry. Which entry Craft returns depends only on whose cells equal the
        // grid after some shift.
        vzory.Add(new VzItem(1, 229, 3, -1, 183, -1));
        vzory.Add(new VzItem(1, 232, 3, -1, 184, -1));
        vzory.Add(new VzItem(1, 233, 3, -1, 185, -1));
        vzory.Add(new VzItem(1, 234, 3, -1, 186, -1));
        vzory.Add(new VzItem(1, 235, 3, -1, 187, -1));
        vzory.Add(new VzItem(1, 236, 3, -1, 188, -1));
        vzory.Add(new VzItem(1, 237, 3, -1, 189, -1));
        vzory.Add(new VzItem(1, 238, 3, -1, 191, -1));
        vzory.Add(new VzItem(1, 252, 3, -1, 190, -1));
        vzory.Add(new VzItem(1, 229, 252, -1, 183, -1));
        vzory.Add(new VzItem(1, 232, 252, -1, 184, -1));
        vzory.Add(new VzItem(1, 233, 252, -1, 185, -1));
        vzory.Add(new VzItem(1, 234, 252, -1, 186, -1));
        vzory.Add(new VzItem(1, 235, 252, -1, 187, -1));
        vzory.Add(new VzItem(1, 236, 252, -1, 188, -1));
        vzory.Add(new VzItem(1, 237, 252, -1, 189, -1));
        vzory.Add(new VzItem(1, 238, 252, -1, 191, -1));
        vzory.Add(new VzItem(1, 229, 239, -1, 183, -1));
        vzory.Add(new VzItem(1, 232, 230, -1, 184, -1));
        vzory.Add(new VzItem(1, 233, 231, -1, 185, -1));
        vzory.Add(new VzItem(1, 234, 240, -1, 186, -1));
        vzory.Add(new VzItem(1, 235, 248, -1, 187, -1));
        vzory.Add(new VzItem(1, 236, 250, -1, 188, -1));
        vzory.Add(new VzItem(1, 237, 251, -1, 189, -1));
        vzory.Add(new VzItem(1, 238, 253, -1, 191, -1));
        vzory.Add(new VzItem(1, 239, 229, -1, 190, -1));
        vzory.Add(new VzItem(1, 230, 232, -1, 190, -1));
        vzory.Add(new VzItem(1, 231, 233, -1, 190, -1));
        vzory.Add(new VzItem(1, 240, 234, -1, 190, -1));
        vzory.Add(new VzItem(1, 248, 235, -1, 190, -1));
        vzory.Add(new VzItem(1, 250, 236, -1, 190, -1));
        vzory.Add(new VzItem(1, 251, 237, -1, 190, -1));
        vzory.Add(new VzItem(1, 253, 238, -1, 190, -1));
        vzory.Add(new VzItem(1, 239, 243, -1, 183, -1));
        vzory.Add(new VzItem(1, 230, 241, -1, 184, -1));
        vzory.Add(new VzItem(1, 231, 242, -1, 185, -1));
        vzory.Add(new VzItem(1, 240, 244, -1, 186, -1));
        vzory.Add(new VzItem(1, 248, 245, -1, 187, -1));
        vzory.Add(new VzItem(1, 250, 246, -1, 188, -1));
        vzory.Add(new VzItem(1, 251, 249, -1, 189, -1));
        vzory.Add(new VzItem(1, 253, 247, -1, 191, -1));
        vzory.Add(new VzItem(1, 243, 239, -1, 190, -1));
        vzory.Add(new VzItem(1, 241, 230, -1, 190, -1));
        vzory.Add(new VzItem(1, 242, 231, -1, 190, -1));
        vzory.Add(new VzItem(1, 244, 240, -1, 190, -1));
        vzory.Add(new VzItem(1, 245, 248, -1, 190, -1));
        vzory.Add(new VzItem(1, 246, 250, -1, 190, -1));
        vzory.Add(new VzItem(1, 249, 251, -1, 190, -1));
        vzory.Add(new VzItem(1, 247, 253, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 243, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 241, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 242, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 244, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 245, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 246, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 249, -1, 190, -1));
        vzory.Add(new VzItem(1, 252, 247, -1, 190, -1));
        vzory.Add(new VzItem(1, 342, 2, 2, -1, -1));
        vzory.Add(new VzItem(1, 336, 62, 62, -1, -1));
        vzory.Add(new VzItem(1, 334, 149, 149, -1, -1));
        vzory.Add(new VzItem(1, 335, 150, 150, -1, -1));
        vzory.Add(new VzItem(1, 337, 151, 151, -1, -1));
        vzory.Add(new VzItem(1, 338, 152, 152, -1, -1));
        vzory.Add(new VzItem(1, 339, 153, 153, -1, -1));
        vzory.Add(new VzItem(1, 340, 154, 154, -1, -1));
        vzory.Add(new VzItem(1, 341, 155, 155, -1, -1));
        vzory.Add(new VzItem(1, 333, 220, 2, -1, -1));
        vzory.Add(new VzItem(1, 327, 219, 62, -1, -1));
        vzory.Add(new VzItem(1, 325, 263, 149, -1, -1));
        vzory.Add(new VzItem(1, 326, 264, 150, -1, -1));
        vzory.Add(new VzItem(1, 328, 265, 151, -1, -1));
        vzory.Add(new VzItem(1, 329, 266, 152, -1, -1));
        vzory.Add(new VzItem(1, 330, 267, 153, -1, -1));
        vzory.Add(new VzItem(1, 331, 268, 154, -1, -1));
        vzory.Add(new VzItem(1, 332, 269, 155, -1, -1));
        // Entries from here pass nine cell values. Posun rejects an offset as soon as any occupied
        // cell would pass index 2. So the more cells a pattern occupies toward the high end, the
        // fewer of the nine offsets can produce a copy.
        vzory.Add(new VzItem(3, 104, 35, -1, -1, -1, 35, -1, -1, -1, 35));
        vzory.Add(new VzItem(3, 98, -1, 151, -1, 151, -1, 151, -1, -1, -1));
        vzory.Add(new VzItem(3, 98, -1, 155, -1, 155, -1, 155, -1, -1, -1));
        vzory.Add(new VzItem(3, 98, -1, 153, -1, 153, -1, 153, -1, -1, -1));
        vzory.Add(new VzItem(3, 98, -1, 149, -1, 149, -1, 149, -1, -1, -1));
        vzory.Add(new VzItem(3, 98, -1, 150, -1, 150, -1, 150, -1, -1, -1));
        vzory.Add(new VzItem(3, 98, -1, 154, -1, 154, -1, 154, -1, -1, -1));
        vzory.Add(new VzItem(1, 143, 29, -1, -1, -1, 29, -1, -1, -1, 29));
        // Each result in this group of seven repeats twice further down, with 212 and then 413 in
        // place of 28. Craft accepts all three variants. FindVzItem returns the variant with 28
        // because it is added first.
        vzory.Add(new VzItem(1, 113, 28, -1, -1, -1, 23, -1, -1, -1, 195));
        vzory.Add(new VzItem(1, 118, 28, -1, -1, -1, 23, -1, -1, -1, 200));
        vzory.Add(new VzItem(1, 116, 28, -1, -1, -1, 23, -1, -1, -1, 198));
        vzory.Add(new VzItem(1, 117, 28, -1, -1, -1, 23, -1, -1, -1, 199));
        vzory.Add(new VzItem(1, 115, 28, -1, -1, -1, 23, -1, -1, -1, 197));
        vzory.Add(new VzItem(1, 114, 28, -1, -1, -1, 23, -1, -1, -1, 196));
        vzory.Add(new VzItem(1, 119, 28, -1, -1, -1, 106, -1, -1, -1, 201));
        vzory.Add(new VzItem(1, 113, 212, -1, -1, -1, 23, -1, -1, -1, 195));
        vzory.Add(new VzItem(1, 118, 212, -1, -1, -1, 23, -1, -1, -1, 200));
        vzory.Add(new VzItem(1, 116, 212, -1, -1, -1, 23, -1, -1, -1, 198));
        vzory.Add(new VzItem(1, 117, 212, -1, -1, -1, 23, -1, -1, -1, 199));
        vzory.Add(new VzItem(1, 115, 212, -1, -1, -1, 23, -1, -1, -1, 197));
        vzory.Add(new VzItem(1, 114, 212, -1, -1, -1, 23, -1, -1, -1, 196));
        vzory.Add(new VzItem(1, 119, 212, -1, -1, -1, 106, -1, -1, -1, 201));
        vzory.Add(new VzItem(1, 113, 413, -1, -1, -1, 23, -1, -1, -1, 195));
        vzory.Add(new VzItem(1, 118, 413, -1, -1, -1, 23, -1, -1, -1, 200));
        vzory.Add(new VzItem(1, 116, 413, -1, -1, -1, 23, -1, -1, -1, 198));
        vzory.Add(new VzItem(1, 117, 413, -1, -1, -1, 23, -1, -1, -1, 199));
        vzory.Add(new VzItem(1, 115, 413, -1, -1, -1, 23, -1, -1, -1, 197));
        vzory.Add(new VzItem(1, 114, 413, -1, -1, -1, 23, -1, -1, -1, 196));
        vzory.Add(new VzItem(1, 119, 413, -1, -1, -1, 106, -1, -1, -1, 201));
        // This entry and the five after it list every order of the same three ingredients for one
        // result. The next six entries do the same for another result. Each permutation has to be
        // listed because positions are compared exactly.
        vzory.Add(new VzItem(1, 185, 189, 184, 191, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 185, 189, 191, 184, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 185, 184, 189, 191, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 185, 184, 191, 189, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 185, 191, 184, 189, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 185, 191, 189, 184, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 183, 189, 184, 186, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 183, 189, 186, 184, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 183, 184, 189, 186, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 183, 184, 186, 189, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 183, 186, 184, 189, -1, -1, -1, -1, -1, -1));
        vzory.Add(new VzItem(1, 183, 186, 189, 184, -1, -1, -1, -1, -1, -1));
        // These nine entries each place three copies of one ingredient with a -1 among the four
        // cell values. The empty position is part of the pattern, so the matching grid cell must
        // be empty too.
        vzory.Add(new VzItem(1, 220, 2, 2, -1, 2));
        vzory.Add(new VzItem(1, 219, 62, 62, -1, 62));
        vzory.Add(new VzItem(1, 269, 155, 155, -1, 155));
        vzory.Add(new VzItem(1, 264, 150, 150, -1, 150));
        vzory.Add(new VzItem(1, 265, 151, 151, -1, 151));
        vzory.Add(new VzItem(1, 266, 152, 152, -1, 152));
        vzory.Add(new VzItem(1, 267, 153, 153, -1, 153));
        vzory.Add(new VzItem(1, 268, 154, 154, -1, 154));
        vzory.Add(new VzItem(1, 263, 149, 149, -1, 149));
        vzory.Add(new VzItem(1, 296, 23, -1, -1, -1, 202, -1, -1, -1, 202));
        vzory.Add(new VzItem(1, 297, 23, -1, -1, -1, 54, -1, -1, -1, 54));
        vzory.Add(new VzItem(1, 344, 23, -1, -1, -1, 94, -1, -1, -1, 94));
        vzory.Add(new VzItem(1, 298, 23, -1, -1, -1, 55, -1, -1, -1, 55));
        vzory.Add(new VzItem(1, 299, 23, -1, -1, -1, 56, -1, -1, -1, 56));
        vzory.Add(new VzItem(1, 300, 23, -1, -1, -1, 2, -1, -1, -1, 2));
        vzory.Add(new VzItem(1, 301, 106, -1, -1, -1, 57, -1, -1, -1, 57));
        // Seven entries share this result id and differ only in the repeated ingredient value.
        // Craft accepts any of them. FindVzItem(302) stops at this first one.
        vzory.Add(new VzItem(1, 302, 23, -1, -1, -1, 151, -1, -1, -1, 151));
        vzory.Add(new VzItem(1, 302, 23, -1, -1, -1, 149, -1, -1, -1, 149));
        vzory.Add(new VzItem(1, 302, 23, -1, -1, -1, 150, -1, -1, -1, 150));
        vzory.Add(new VzItem(1, 302, 106, -1, -1, -1, 152, -1, -1, -1, 152));
        vzory.Add(new VzItem(1, 302, 23, -1, -1, -1, 153, -1, -1, -1, 153));
        vzory.Add(new VzItem(1, 302, 23, -1, -1, -1, 154, -1, -1, -1, 154));
        vzory.Add(new VzItem(1, 302, 23, -1, -1, -1, 155, -1, -1, -1, 155));
        vzory.Add(new VzItem(1, 390, 400, 400, 391, 400, 400, 389, 400, 400, 400));
        vzory.Add(new VzItem(1, 61, 3, 3, 3, 3));
        vzory.Add(new VzItem(1, 62, 2, 2, 2, 2));
        vzory.Add(new VzItem(1, 21, 168, 168, 168, 168));
        vzory.Add(new VzItem(1, 21, 173, 173, 173, 173));
        vzory.Add(new VzItem(1, 21, 165, 165, 165, 165));
        vzory.Add(new VzItem(1, 21, 171, 171, 171, 171));
        vzory.Add(new VzItem(1, 21, 169, 169, 169, 169));
        vzory.Add(new VzItem(1, 21, 167, 167, 167, 167));
        vzory.Add(new VzItem(1, 21, 172, 172, 172, 172));
        vzory.Add(new VzItem(1, 100, 105, 105, 27, 27));
        vzory.Add(new VzItem(1, 190, 97, 97, 97, 97));
        vzory.Add(new VzItem(1, 189, 176, 176, 176, 176));
        vzory.Add(new VzItem(1, 191, 27, 27, 27, 27));
        vzory.Add(new VzItem(1, 184, 208, 208, 208, 208));
        vzory.Add(new VzItem(1, 189, 210, 210, 210, 210));
        vzory.Add(new VzItem(1, 97, 41, 41, 41, 41));
        vzory.Add(new VzItem(1, 107, 52, 52, 52, 52));
        vzory.Add(new VzItem(1, 293, 151, 183, 151, 191));
        vzory.Add(new VzItem(1, 391, 347, -1, 347, -1, 57, -1, -1, 347, -1));
        vzory.Add(new VzItem(1, 399, 400, 400, 400, 400));
        vzory.Add(new VzItem(1, 422, 111, 111, 111, 111));
        vzory.Add(new VzItem(1, 421, 110, 110, 110, 110));
        // The six entries starting here give the same result with different repeated values. Only
        // this first one is reachable through FindVzItem(39).
        vzory.Add(new VzItem(1, 39, -1, 23, -1, -1, 23, -1, 151, 151, 151));
        vzory.Add(new VzItem(1, 39, -1, 23, -1, -1, 23, -1, 155, 155, 155));
        vzory.Add(new VzItem(1, 39, -1, 23, -1, -1, 23, -1, 149, 149, 149));
        vzory.Add(new VzItem(1, 39, -1, 23, -1, -1, 23, -1, 153, 153, 153));
        vzory.Add(new VzItem(1, 39, -1, 23, -1, -1, 23, -1, 150, 150, 150));
        vzory.Add(new VzItem(1, 39, -1, 23, -1, -1, 23, -1, 154, 154, 154));
        vzory.Add(new VzItem(1, 350, -1, 23, -1, -1, 23, -1, 104, 104, 104));
        vzory.Add(new VzItem(1, 37, -1, 23, -1, -1, 23, -1, 2, 2, 2));
        vzory.Add(new VzItem(1, 81, -1, 23, -1, -1, 23, -1, 55, 55, 55));
        vzory.Add(new VzItem(1, 83, -1, 23, -1, -1, 23, -1, 56, 56, 56));
        vzory.Add(new VzItem(1, 85, -1, 23, -1, -1, 23, -1, 54, 54, 54));
        vzory.Add(new VzItem(1, 87, -1, 23, -1, -1, 23, -1, 202, 202, 202));
        vzory.Add(new VzItem(1, 89, -1, 106, -1, -1, 106, -1, 57, 57, 57));
        vzory.Add(new VzItem(1, 38, -1, 23, -1, 151, 23, -1, 151, 151, -1));
        vzory.Add(new VzItem(1, 38, -1, 23, -1, 155, 23, -1, 155, 155, -1));
        vzory.Add(new VzItem(1, 38, -1, 23, -1, 149, 23, -1, 149, 149, -1));
        vzory.Add(new VzItem(1, 38, -1, 23, -1, 153, 23, -1, 153, 153, -1));
        vzory.Add(new VzItem(1, 38, -1, 23, -1, 150, 23, -1, 150, 150, -1));
        vzory.Add(new VzItem(1, 38, -1, 23, -1, 154, 23, -1, 154, 154, -1));
        vzory.Add(new VzItem(1, 36, -1, 23, -1, 2, 23, -1, 2, 2, -1));
        vzory.Add(new VzItem(1, 80, -1, 23, -1, 55, 23, -1, 55, 55, -1));
        vzory.Add(new VzItem(1, 82, -1, 23, -1, 56, 23, -1, 56, 56, -1));
        vzory.Add(new VzItem(1, 84, -1, 23, -1, 54, 23, -1, 54, 54, -1));
        vzory.Add(new VzItem(1, 86, -1, 23, -1, 202, 23, -1, 202, 202, -1));
        vzory.Add(new VzItem(1, 88, -1, 106, -1, 57, 106, -1, 57, 57, -1));
        vzory.Add(new VzItem(1, 31, 33, -1, 33, 33, 33, 33, -1, -1, -1));
        vzory.Add(new VzItem(1, 66, 55, -1, 55, 55, 55, 55, -1, -1, -1));
        vzory.Add(new VzItem(1, 69, 56, -1, 56, 56, 56, 56, -1, -1, -1));
        vzory.Add(new VzItem(1, 72, 54, -1, 54, 54, 54, 54, -1, -1, -1));
        vzory.Add(new VzItem(1, 75, 202, -1, 202, 202, 202, 202, -1, -1, -1));
        vzory.Add(new VzItem(1, 78, 57, 121, 57, 57, 57, 57, -1, -1, -1));
        vzory.Add(new VzItem(1, 312, 311, -1, 311, 311, 311, 311, -1, -1, -1));
        vzory.Add(new VzItem(1, 394, 395, -1, 395, 395, 395, 395, -1, -1, -1));
        vzory.Add(new VzItem(1, 140, 151, -1, 42, 151, 23, -1, 151, -1, -1));
        vzory.Add(new VzItem(1, 140, 149, -1, 42, 149, 23, -1, 149, -1, -1));
        vzory.Add(new VzItem(1, 140, 153, -1, 42, 153, 23, -1, 153, -1, -1));
        vzory.Add(new VzItem(1, 140, 155, -1, 42, 155, 23, -1, 155, -1, -1));
        vzory.Add(new VzItem(1, 140, 150, -1, 42, 150, 23, -1, 150, -1, -1));
        vzory.Add(new VzItem(1, 140, 154, -1, 42, 154, 23, -1, 154, -1, -1));
        vzory.Add(new VzItem(1, 137, 143, 141, 140, -1, 142, -1, -1, 139, -1));
        vzory.Add(new VzItem(1, 211, -1, 55, -1, 111, 63, 111, -1, 55, -1));
        vzory.Add(new VzItem(1, 284, -1, 149, -1, -1, 149, -1, 149, 149, 149));
        vzory.Add(new VzItem(1, 285, -1, 150, -1, -1, 150, -1, 150, 150, 150));
        vzory.Add(new VzItem(1, 286, -1, 151, -1, -1, 151, -1, 151, 151, 151));
        vzory.Add(new VzItem(1, 287, -1, 152, -1, -1, 152, -1, 152, 152, 152));
        vzory.Add(new VzItem(1, 288, -1, 153, -1, -1, 153, -1, 153, 153, 153));
        vzory.Add(new VzItem(1, 289, -1, 154, -1, -1, 154, -1, 154, 154, 154));
        vzory.Add(new VzItem(1, 290, -1, 155, -1, -1, 155, -1, 155, 155, 155));
        vzory.Add(new VzItem(1, 294, 23, -1, 293, -1, 23, 194, -1, -1, 23));
        vzory.Add(new VzItem(1, 294, 106, -1, 293, -1, 106, 194, -1, -1, 106));
        // These eight entries share a result and every cell value except the second. Any one of
        // the eight listed values in that cell produces the same result.
        vzory.Add(new VzItem(1, 10, -1, 255, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 257, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 259, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 254, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 256, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 258, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 260, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 10, -1, 261, -1, 109, 316, 109, -1, 3, -1));
        vzory.Add(new VzItem(1, 346, 348, -1, 348, -1, 348, -1, 348, -1, 348));
        vzory.Add(new VzItem(1, 388, 23, 387, 23, -1, 387, -1, 23, 387, 23));
        vzory.Add(new VzItem(1, 112, -1, 155, 194, 155, -1, 194, -1, 155, 194));
        vzory.Add(new VzItem(1, 343, -1, 55, 194, 55, -1, 194, -1, 55, 194));
        vzory.Add(new VzItem(1, 112, -1, 155, 348, 155, -1, 348, -1, 155, 348));
        vzory.Add(new VzItem(1, 343, -1, 55, 348, 55, -1, 348, -1, 55, 348));
        vzory.Add(new VzItem(1, 223, 151, 143, -1, 151, 151, -1, 151, 143, -1));
        vzory.Add(new VzItem(1, 228, 155, 143, -1, 155, 155, -1, 155, 143, -1));
        vzory.Add(new VzItem(1, 222, 150, 143, -1, 150, 150, -1, 150, 143, -1));
        vzory.Add(new VzItem(1, 225, 152, 143, -1, 152, 152, -1, 152, 143, -1));
        vzory.Add(new VzItem(1, 226, 153, 143, -1, 153, 153, -1, 153, 143, -1));
        vzory.Add(new VzItem(1, 227, 154, 143, -1, 154, 154, -1, 154, 143, -1));
        vzory.Add(new VzItem(1, 221, 149, 143, -1, 149, 149, -1, 149, 143, -1));
        vzory.Add(new VzItem(1, 270, 23, -1, 23, 149, 149, 149, -1, 143, 149));
        vzory.Add(new VzItem(1, 271, 23, -1, 23, 150, 150, 150, -1, 143, 150));
        vzory.Add(new VzItem(1, 272, 23, -1, 23, 151, 151, 151, -1, 143, 151));
        vzory.Add(new VzItem(1, 273, 106, -1, 106, 152, 152, 152, -1, 143, 152));
        vzory.Add(new VzItem(1, 274, 23, -1, 23, 153, 153, 153, -1, 143, 153));
        vzory.Add(new VzItem(1, 275, 23, -1, 23, 154, 154, 154, -1, 143, 154));
        vzory.Add(new VzItem(1, 276, 23, -1, 23, 155, 155, 155, -1, 143, 155));
        vzory.Add(new VzItem(1, 364, 105, 105, -1, 27, 27, -1, 102, 102, -1));
        vzory.Add(new VzItem(1, 381, 56, 56, -1, 56, 56, -1, 55, 55, -1));
        vzory.Add(new VzItem(1, 9, 23, 155, 23, -1, 155, -1, 23, 155, 23));
        vzory.Add(new VzItem(1, 9, 23, 149, 23, -1, 149, -1, 23, 149, 23));
        vzory.Add(new VzItem(1, 9, 23, 153, 23, -1, 153, -1, 23, 153, 23));
        vzory.Add(new VzItem(1, 9, 23, 154, 23, -1, 154, -1, 23, 154, 23));
        vzory.Add(new VzItem(1, 9, 23, 150, 23, -1, 150, -1, 23, 150, 23));
        vzory.Add(new VzItem(1, 32, 33, -1, 33, 33, -1, 33, 33, 33, 33));
        vzory.Add(new VzItem(1, 67, 55, -1, 55, 55, -1, 55, 55, 55, 55));
        vzory.Add(new VzItem(1, 70, 56, -1, 56, 56, -1, 56, 56, 56, 56));
        vzory.Add(new VzItem(1, 73, 54, -1, 54, 54, -1, 54, 54, 54, 54));
        vzory.Add(new VzItem(1, 76, 202, -1, 202, 202, -1, 202, 202, 202, 202));
        vzory.Add(new VzItem(1, 79, 57, -1, 57, 57, 121, 57, 57, 57, 57));
        vzory.Add(new VzItem(1, 314, 311, -1, 311, 311, -1, 311, 311, 311, 311));
        vzory.Add(new VzItem(1, 396, 395, -1, 395, 395, -1, 395, 395, 395, 395));
        vzory.Add(new VzItem(1, 96, -1, 98, -1, 105, 27, 105, 94, 94, 94));
        vzory.Add(new VzItem(1, 204, -1, 98, -1, 105, 27, 105, 192, 192, 192));
        vzory.Add(new VzItem(1, 178, -1, 98, -1, 105, 27, 105, 176, 176, 176));
        vzory.Add(new VzItem(1, 359, 27, 96, 27, 105, 27, 105, 94, 94, 94));
        vzory.Add(new VzItem(1, 361, 27, 204, 27, 105, 27, 105, 192, 192, 192));
        vzory.Add(new VzItem(1, 360, 27, 178, 27, 105, 27, 105, 176, 176, 176));
        vzory.Add(new VzItem(1, 366, 27, 96, 27, 105, 27, 105, 94, 123, 94));
        vzory.Add(new VzItem(1, 372, 27, 204, 27, 105, 27, 105, 192, 123, 192));
        vzory.Add(new VzItem(1, 370, 27, 178, 27, 105, 27, 105, 176, 123, 176));
        vzory.Add(new VzItem(1, 368, 105, 364, 105, 27, 27, 27, 102, 123, 102));
        vzory.Add(new VzItem(1, 142, 168, 151, -1, 151, 168, 151, -1, 151, 168));
        vzory.Add(new VzItem(1, 346, 55, -1, 55, 55, 55, 55, 55, -1, 55));
        vzory.Add(new VzItem(1, 380, 44, -1, 44, 44, -1, 44, 44, 44, 44));
        vzory.Add(new VzItem(1, 414, -1, 98, -1, 176, 176, 176, 176, 176, 176));
        vzory.Add(new VzItem(1, 415, -1, 98, -1, 192, 192, 192, 192, 192, 192));
        // Six entries for one result, each filled with one repeated value except a single -1. That
        // position must stay empty in the grid or Porovnaj rejects the match.
        vzory.Add(new VzItem(1, 64, 151, 151, 151, 151, -1, 151, 151, 151, 151));
        vzory.Add(new VzItem(1, 64, 149, 149, 149, 149, -1, 149, 149, 149, 149));
        vzory.Add(new VzItem(1, 64, 153, 153, 153, 153, -1, 153, 153, 153, 153));
        vzory.Add(new VzItem(1, 64, 155, 155, 155, 155, -1, 155, 155, 155, 155));
        vzory.Add(new VzItem(1, 64, 154, 154, 154, 154, -1, 154, 154, 154, 154));
        vzory.Add(new VzItem(1, 64, 150, 150, 150, 150, -1, 150, 150, 150, 150));
        vzory.Add(new VzItem(1, 30, 33, 33, 33, 33, 33, 33, 33, -1, 33));
        vzory.Add(new VzItem(1, 65, 55, 55, 55, 55, 55, 55, 55, -1, 55));
        vzory.Add(new VzItem(1, 68, 56, 56, 56, 56, 56, 56, 56, -1, 56));
        vzory.Add(new VzItem(1, 71, 54, 54, 54, 54, 54, 54, 54, -1, 54));
        vzory.Add(new VzItem(1, 74, 202, 202, 202, 202, 202, 202, 202, -1, 202));
        vzory.Add(new VzItem(1, 77, 57, 57, 57, 57, 57, 57, 57, 121, 57));
        vzory.Add(new VzItem(1, 313, 311, 311, 311, 311, 311, 311, 311, -1, 311));
        vzory.Add(new VzItem(1, 393, 395, 395, 395, 395, 395, 395, 395, -1, 395));
        vzory.Add(new VzItem(1, 148, 33, 33, 33, 33, 194, 33, 33, 33, 33));
        vzory.Add(new VzItem(1, 379, 44, 44, 44, 44, 44, 44, 44, -1, 44));
        vzory.Add(new VzItem(1, 375, 382, 382, 382, 57, 376, 57, 382, 381, 382));
        // Every one of the nine values here is a real id. If the constructor places them in nine
        // distinct cells, any nonzero offset pushes an occupied cell past index 2. Posun then
        // returns null, and only the unshifted copy can match.
        vzory.Add(new VzItem(1, 59, 2, 15, 2, 2, 2, 2, 2, 2, 2));
        vzory.Add(new VzItem(1, 423, 107, 15, 107, 2, 2, 2, 107, 107, 107));
        vzory.Add(new VzItem(1, 12, 29, 29, 29, 29, 143, 29, 29, 29, 29));
        // FindVzItem(58) returns this entry, the first with that result. The seven entries that
        // follow also give 58.
        vzory.Add(new VzItem(1, 58, 149, 149, 149, 149, 149, 149, 149, 149, 149));
        vzory.Add(new VzItem(1, 58, 153, 153, 153, 153, 153, 153, 153, 153, 153));
        vzory.Add(new VzItem(1, 58, 151, 151, 151, 151, 151, 151, 151, 151, 151));
        vzory.Add(new VzItem(1, 58, 155, 155, 155, 155, 155, 155, 155, 155, 155));
        vzory.Add(new VzItem(2, 58, 152, 152, 152, 152, 152, 152, 152, 152, 152));
        vzory.Add(new VzItem(1, 58, 154, 154, 154, 154, 154, 154, 154, 154, 154));
        vzory.Add(new VzItem(1, 58, 150, 150, 150, 150, 150, 150, 150, 150, 150));
        vzory.Add(new VzItem(5, 58, 91));
        vzory.Add(new VzItem(1, 90, 40, 40, 40, 40, 40, 40, 40, 40, 40));
        // An entry with nine copies of one value next to a one-cell entry earlier that goes the
        // other way between the same two values. The two directions are separate patterns and
        // neither is derived from the other.
        vzory.Add(new VzItem(1, 91, 58, 58, 58, 58, 58, 58, 58, 58, 58));
        vzory.Add(new VzItem(1, 47, 202, 202, 202, 202, 202, 202, 202, 202, 202));
        vzory.Add(new VzItem(1, 48, 121, 121, 121, 121, 121, 121, 121, 121, 121));
        vzory.Add(new VzItem(1, 50, 120, 120, 120, 120, 120, 120, 120, 120, 120));
        vzory.Add(new VzItem(1, 51, 122, 122, 122, 122, 122, 122, 122, 122, 122));
        vzory.Add(new VzItem(1, 49, 54, 54, 54, 54, 54, 54, 54, 54, 54));
        vzory.Add(new VzItem(1, 139, 23, 33, 33, 23, 44, 33, 23, 33, 33));
        vzory.Add(new VzItem(1, 141, 142, 142, 142, 142, 142, 142, 142, 142, 142));
        vzory.Add(new VzItem(1, 213, 149, 149, 149, 55, 23, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 213, 155, 155, 155, 55, 23, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 213, 153, 153, 153, 55, 23, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 213, 151, 151, 151, 55, 23, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 213, 154, 154, 154, 55, 23, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 213, 150, 150, 150, 55, 23, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 213, 152, 152, 152, 55, 106, 55, 111, 111, 111));
        vzory.Add(new VzItem(1, 145, 164, 164, 164, 164, 164, 164, 164, 164, 164));
        vzory.Add(new VzItem(1, 145, 156, 156, 156, 156, 156, 156, 156, 156, 156));
        vzory.Add(new VzItem(1, 145, 163, 163, 163, 163, 163, 163, 163, 163, 163));
        vzory.Add(new VzItem(1, 145, 160, 160, 160, 160, 160, 160, 160, 160, 160));
        vzory.Add(new VzItem(1, 144, 145, 145, 145, 145, 145, 145, 145, 145, 145));
        vzory.Add(new VzItem(1, 146, 191, 183, 185, 187, 145, 186, 189, 188, 184));
        vzory.Add(new VzItem(1, 215, 217, 217, 217, 217, 64, 217, 217, 217, 217));
        // The six entries from here lead with 8 instead of 1. They differ only in the value
        // repeated around the shared center value.
        vzory.Add(new VzItem(8, 216, 118, 118, 118, 118, 215, 118, 118, 118, 118));
        vzory.Add(new VzItem(8, 216, 116, 116, 116, 116, 215, 116, 116, 116, 116));
        vzory.Add(new VzItem(8, 216, 117, 117, 117, 117, 215, 117, 117, 117, 117));
        vzory.Add(new VzItem(8, 216, 115, 115, 115, 115, 215, 115, 115, 115, 115));
        vzory.Add(new VzItem(8, 216, 114, 114, 114, 114, 215, 114, 114, 114, 114));
        vzory.Add(new VzItem(8, 216, 119, 119, 119, 119, 215, 119, 119, 119, 119));
        vzory.Add(new VzItem(1, 257, 151, 151, 151, 151, -1, 151, 143, 143, 143));
        vzory.Add(new VzItem(1, 254, 155, 155, 155, 155, -1, 155, 143, 143, 143));
        vzory.Add(new VzItem(1, 255, 149, 149, 149, 149, -1, 149, 143, 143, 143));
        vzory.Add(new VzItem(1, 259, 153, 153, 153, 153, -1, 153, 143, 143, 143));
        vzory.Add(new VzItem(1, 258, 152, 152, 152, 152, -1, 152, 143, 143, 143));
        vzory.Add(new VzItem(1, 256, 150, 150, 150, 150, -1, 150, 143, 143, 143));
        vzory.Add(new VzItem(1, 260, 154, 154, 154, 154, -1, 154, 143, 143, 143));
        vzory.Add(new VzItem(1, 262, 26, 26, 26, 26, -1, 26, -1, -1, -1));
        vzory.Add(new VzItem(1, 277, 149, 149, 149, 149, 23, 149, 149, 149, 149));
        vzory.Add(new VzItem(1, 278, 150, 150, 150, 150, 23, 150, 150, 150, 150));
        vzory.Add(new VzItem(1, 279, 151, 151, 151, 151, 23, 151, 151, 151, 151));
        vzory.Add(new VzItem(1, 280, 152, 152, 152, 152, 106, 152, 152, 152, 152));
        vzory.Add(new VzItem(1, 281, 153, 153, 153, 153, 23, 153, 153, 153, 153));
        vzory.Add(new VzItem(1, 282, 154, 154, 154, 154, 23, 154, 154, 154, 154));
        vzory.Add(new VzItem(1, 283, 155, 155, 155, 155, 23, 155, 155, 155, 155));
        vzory.Add(new VzItem(1, 323, 3, 3, 3, 3, 215, 3, 3, 3, 3));
        // Six entries share this result and differ in one repeated value. FindVzItem(362) returns
        // this first one.
        vzory.Add(new VzItem(1, 362, 185, 168, 185, 35, 168, 35, 35, 168, 35));
        vzory.Add(new VzItem(1, 362, 185, 165, 185, 35, 165, 35, 35, 165, 35));
        vzory.Add(new VzItem(1, 362, 185, 171, 185, 35, 171, 35, 35, 171, 35));
        vzory.Add(new VzItem(1, 362, 185, 173, 185, 35, 173, 35, 35, 173, 35));
        vzory.Add(new VzItem(1, 362, 185, 172, 185, 35, 172, 35, 35, 172, 35));
        vzory.Add(new VzItem(1, 362, 185, 167, 185, 35, 167, 35, 35, 167, 35));
        vzory.Add(new VzItem(1, 345, 46, 46, 46, 183, 44, 183, 44, 42, 44));
        vzory.Add(new VzItem(1, 376, 149, 149, 149, 143, 111, 143, 149, 149, 149));
        vzory.Add(new VzItem(1, 376, 150, 150, 150, 143, 111, 143, 150, 150, 150));
        vzory.Add(new VzItem(1, 376, 151, 151, 151, 143, 111, 143, 151, 151, 151));
        vzory.Add(new VzItem(1, 376, 152, 152, 152, 143, 111, 143, 152, 152, 152));
        vzory.Add(new VzItem(1, 376, 153, 153, 153, 143, 111, 143, 153, 153, 153));
        vzory.Add(new VzItem(1, 376, 154, 154, 154, 143, 111, 143, 154, 154, 154));
        vzory.Add(new VzItem(1, 376, 155, 155, 155, 143, 111, 143, 155, 155, 155));
        vzory.Add(new VzItem(1, 377, 382, 382, 382, 382, 379, 382, 382, 382, 382));
        vzory.Add(new VzItem(1, 378, 382, 382, 382, 382, 380, 382, 382, 382, 382));
        vzory.Add(new VzItem(1, 374, 46, 46, 46, 347, 347, 347, 46, 46, 46));
        vzory.Add(new VzItem(1, 373, 305, 306, 305, 347, 347, 347, 305, 306, 305));
        vzory.Add(new VzItem(1, 410, 400, -1, 400, 111, 23, 111, 400, -1, 400));
        vzory.Add(new VzItem(1, 429, 28, 33, 28, 33, 28, 33, 28, 33, 28));
        vzory.Add(new VzItem(1, 426, 429, 429, 429, 28, 28, 28, 429, 429, 429));
        vzory.Add(new VzItem(1, 427, 429, 429, 429, 429, 429, 429, 429, 429, 429));
        vzory.Add(new VzItem(1, 428, 33, 429, 33, 28, 28, 28, 33, 429, 33));
        // Added last, so Craft tests this pattern before every other entry.
        vzory.Add(new VzItem(1, 424, 155, -1, 155, 155, 155, 155, 426, 427, 428));
    }
    /// <summary>
    /// Zjisti pokud jde vysledek cehokoliv s pole craftingu
    /// </summary>
    /// <param name="items">pole craftingu</param>
    /// <returns>vysledny item</returns>
    public VzItem Craft(CrItems items) {
        // Walks from the end so later entries take priority. With n entries, a grid that matches
        // nothing costs 9n calls to Posun. Each call allocates a new VzItem before it can return
        // null.
        for (int a = vzory.Count - 1; a >= 0; a--) {
            // b is passed as posunx and c as posuny, so offsets are tried as (0,0), (0,1), (0,2),
            // (1,0) and so on. Shifts only move cells toward index 2. A pattern can therefore only
            // be matched at or beyond its stored position, never before it.
            for (int b = 0; b < 3; b++) {
                for (int c = 0; c < 3; c++) {
                    // Posun builds a separate copy and leaves vzory[a] untouched, so the next
                    // offset starts again from the stored placement.
                    VzItem d = Posun(vzory[a], b, c);
                    // null means this offset would push an occupied cell off the grid. The &&
                    // makes sure Porovnaj is never handed a null.
                    if (d != null && Porovnaj(items, d)) {
                        // The caller gets the shifted copy built by Posun, not the stored entry,
                        // so changes to it do not reach vzory.
                        return d;
                    }
                }
            }
        }
        // Reached when no entry matches at any of the nine offsets. An empty grid ends here unless
        // some shifted copy has every cell equal to -1.
        return null;
    }
    /// <summary>
    /// Porovna pole s vzorem
    /// </summary>
    /// <param name="items">pole</param>
    /// <param name="vzor">vzor</param>
    /// <returns>bool</returns>
    public bool Porovnaj(CrItems items, VzItem vzor) {
        // Checks all nine cells, empty ones included. Any extra item anywhere on the grid makes
        // the match fail, because there is no subset matching.
        for (int a = 0; a < 3; a++) {
            for (int b = 0; b < 3; b++) {
                // && binds tighter than ||. A cell fails when its id differs from the pattern, or
                // when it holds a real id (not -1) with a count of 0. Example: grid id 23 with
                // count 0 against pattern id 23 fails, and grid id -1 with count 0 against -1
                // passes. Counts are not compared beyond being nonzero.
                if (items.id[a, b] != vzor.id[a, b] || items.count[a, b] == 0 && items.id[a, b] != -1) {
                    return false;
                }
            }
        }
        // All nine cells passed both checks.
        return true;
    }
    /// <summary>
    /// Posune vzor o dane hodnoty
    /// </summary>
    /// <param name="orig">vzor</param>
    /// <param name="posunx">x</param>
    /// <param name="posuny">y</param>
    /// <returns>posunuty vzor</returns>
    public VzItem Posun(VzItem orig, int posunx, int posuny) {
        // Starts from a new object carrying only orig's result count and id. The copy loop skips
        // cells that are -1 in orig, so those cells keep whatever the two-argument constructor
        // gives them. The shift loops then treat any value other than -1 as an occupied cell.
        VzItem vzor = new VzItem(orig.newcount, orig.newID);
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 3; j++) {
                if (orig.id[i, j] != -1) {
                    vzor.id[i, j] = orig.id[i, j];
                }
            }
        }

        // Shifts along the second index first, then along the first, both on the same copy.
        // Example: (posunx, posuny) = (1, 2) moves a cell at [0, 0] to [0, 2] and then to [1, 2].
        if (posuny > 0) {
            // Walking j from 2 down to 0 moves the farthest cells first. Each destination j +
            // posuny has then already been emptied or rejected before anything is written into it.
            // With posuny = 1, cells at [0, 1] and [0, 0] move to [0, 2] and then [0, 1] without
            // overwriting each other.
            for (int j = 2; j >= 0; j--) {
                for (int i = 2; i >= 0; i--) {
                    if (vzor.id[i, j] != -1) {
                        // Any occupied cell that would land past index 2 rejects the whole offset.
                        // The copy may be partly moved by then, but it is dropped along with the
                        // null. Example: a cell at j = 1 with posuny = 2 would need j = 3.
                        if (j + posuny > 2) {
                            return null;
                        }

                        // Writes the id to its new cell, then clears the old one. The destination
                        // index is larger because posuny is positive, so the clear never erases
                        // what was just written.
                        vzor.id[i, j + posuny] = vzor.id[i, j];
                        vzor.id[i, j] = -1;
                    }
                }
            }
        }
        // Same procedure along the first index, applied to the result of the second-index shift.
        // The downward walk over i keeps destinations free in the same way.
        if (posunx > 0) {
            for (int j = 2; j >= 0; j--) {
                for (int i = 2; i >= 0; i--) {
                    if (vzor.id[i, j] != -1) {
                        // Rejects the offset if any occupied cell would move past index 2 on the
                        // first axis, for example i = 2 with posunx = 1.
                        if (i + posunx > 2) {
                            return null;
                        }

                        vzor.id[i + posunx, j] = vzor.id[i, j];
                        vzor.id[i, j] = -1;
                    }
                }
            }
        }
        // The copy keeps orig's result count and id; only its cells have moved.
        return vzor;
    }
    /// <summary>
    /// Najde příslušný vzor podle resultujiciho id
    /// </summary>
    /// <param name="id">id</param>
    /// <returns>vzor</returns>
    public VzItem FindVzItem(int id) {
        // Scans front to back, the opposite direction to Craft, and stops at the first entry whose
        // result id matches. For results produced by several entries, only the earliest one is
        // found.
        for (int a = 0; a < vzory.Count; a++) {
            if (vzory[a].newID == id) {
                // Returns the instance held in vzory itself, unlike Craft. Changing its cells or
                // counts changes what later Craft calls match and produce.
                return vzory[a];
            }
        }
        // No entry has this result id.
        return null;
    }
}
