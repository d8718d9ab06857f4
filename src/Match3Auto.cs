/*
 * Plays one automatic turn on the match3 board and reports it through onItemRelease. If person
 * items exist, a random one strikes from its cell toward the board's middle. Otherwise a move that
 * serves the unmet goal types is played, or the board is remixed and the turn retried. The
 * callback may fire inside Step or from a coroutine after it returns, so callers must wait for it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class Match3Auto : ObjBase {
    // ссылка на матрицу
    public Match3Matrix matrix;

    // текущий уровень
    public RecordLevel currLevel;

    /// <summary>
    /// Waits the given seconds, then reruns Step with the same arguments; it is used after Remix to
    /// search the reshuffled board again.
    /// </summary>
    private IEnumerator IEStep(float delay, Action<Match3Result> onItemRelease, Match3Score currScore, List<Match3Item.Type> mixIgnoreTypes) {
        yield return new WaitForSeconds(delay);
        Step(onItemRelease, currScore, mixIgnoreTypes);
    }

    // проверяет возможность уничтожения данной ячейки
    bool IsBurnableCell(int i, int j) {
        // False when the matrix has no cell at (i, j) or that cell's item cannot burn; Step uses
        // it to test the neighbour in the blow direction.
        Index index = new Index(i, j);
        Match3Cell cell = matrix.GetCell(index);
        if (cell != null && cell.IsItemBurnable()) {
            return true;
        }

        return false;
    }

    // выполняет автошаг к заданной цели
    public void Step(Action<Match3Result> onItemRelease, Match3Score currScore, List<Match3Item.Type> mixIgnoreTypes) {
        // найти person
        List<Match3Item> persons = matrix.GetPersons();
        if (persons != null && persons.Count > 0) {
            // взять случайного человека
            Match3Item person = persons[UnityEngine.Random.Range(0, persons.Count)];
            Match3Cell personCell = person.cell;

            // определяем удар
            Index personIndex = matrix.GetCellIndex(personCell);
            Index blow = new Index(0, 0);
            // кого бить вертикально
            if (personIndex.i + 1 > matrix.GetLength(0) / 2) {
                // Reached when i+1 exceeds half the row count: with 8 rows, i=4 gives 5>4 and the
                // blow points toward i-1, while i=3 gives 4>4 false and points toward i+1.
                blow.i = -1;
            }
            else {
                blow.i = 1;
            }
            // кого бить горизонтально
            if (personIndex.j + 1 > matrix.GetLength(1) / 2) {
                // Same rule on columns with integer halving: with 7 columns the half is 3, so j=3
                // points toward j-1 and j=2 toward j+1.
                blow.j = -1;
            }
            else {
                blow.j = 1;
            }
            // по основной оси
            if (Mathf.Abs(personIndex.i) > Mathf.Abs(personIndex.j)) {
                // The vertical part is kept only when the raw row index exceeds the raw column
                // index, e.g. at (5,2); ties such as (3,3) keep the horizontal part.
                blow.j = 0;
            }
            else {
                blow.i = 0;
            }

            // If the neighbour in that direction cannot burn, the blow is reversed; the opposite
            // neighbour is not checked.
            if (!IsBurnableCell(personIndex.i + blow.i, personIndex.j + blow.j)) {
                blow.i *= -1;
                blow.j *= -1;
            }

            // удара
            personCell.EjectItem();
            Match3Result res = matrix.Burn(personIndex.i, personIndex.j, blow.i, blow.j, person.GetBurnType(), false);

            // активация ящика на роже
            if (res != null && res.items != null) {
                // Only a burn that yielded items activates the person with them; the result then
                // reaches the caller 0.2 seconds later.
                person.Activate(blow.i, blow.j, res.items, false);

                StartCoroutine(IECompleteStep(0.2f, onItemRelease, res));
            }
            else {
                Debug.Log("---no items--- res=" + res);
                // With no items, the callback fires at once, possibly with a null result.
                onItemRelease(res);
            }
        }
        else {
            // найти следующий ход
            Match3Score score = currLevel.goalScore;
            // Stays null when every goal type is already reached; FindMatchSteps receives it as
            // is.
            List<Match3Item.Type> targetScore = null;
            foreach (Match3Item.Type type in score.GetScore().Keys) {
                int _currScore = currScore.GetScore(type);
                int _score = score.GetScore(type);
                if (_currScore < _score) {
                    if (targetScore == null) {
                        targetScore = new List<Match3Item.Type>();
                    }

                    targetScore.Add(type);
                }
            }

            Match3Cell[] cells = matrix.FindMatchSteps(targetScore);

            // как вариант, это выполнение Remix
            if (cells == null || cells.Length < 1) {
                // No move found: the board is remixed and Step runs again one second later, so the
                // callback comes from that later call.
                matrix.Remix(mixIgnoreTypes);
                StartCoroutine(IEStep(1, onItemRelease, currScore, mixIgnoreTypes));
            }
            else {
                // шаг по найденным
                DoStep(cells, onItemRelease);
            }
        }
    }

    private IEnumerator IECompleteStep(float delay, Action<Match3Result> onItemRelease, Match3Result res) {
        yield return new WaitForSeconds(delay);
        onItemRelease(res);
    }

    private void DoStep(Match3Cell[] cells, Action<Match3Result> onItemRelease) {
        // поиск пути
        Index[] _path = Match3Action.FindStep(cells, true);
        // FindStep yields the two indices to swap; a missing pair or endpoint is reported as null.
        if (_path == null || _path[0] == null || _path[1] == null) {
            // нет пути
            onItemRelease(null);
        }
        else {
            // выполнить перемещение
            matrix.SwitchItems(_path[0], _path[1], true);

            // поиск бонусов
            Match3Result res = matrix.Burn();
            // The swap is followed by a board-wide Burn, and its result, possibly null, is
            // reported after the same 0.2 second delay.
            StartCoroutine(IECompleteStep(0.2f, onItemRelease, res));
        }
    }
}
