/*
 * Builds a month-view date picker inside a UI grid. Start sizes the grid cells, and InitCalendar
 * creates seven weekday header cells plus 42 day cells, then fills them with CreateCalendarList
 * for the month in currentDate. Month navigation and day clicks blank every day cell with
 * ClearTexts and then refill it, so listTexts and listBgClick are the shared state each redraw
 * relies on. monthCounter and yearCounter must agree with currentDate, and dateClick holds the
 * picked day that ValidateBtn highlights.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using VelbeVio.Core;
using VelbeVio;
using UnityEngine.UI;

public class Calendar : MonoBehaviour
{
	/// <summary>
	/// Day-cell labels in grid order, where index 0 is the first cell after the weekday headers.
	/// The same index in listBgClick is that cell's selection background.
	/// </summary>
	private List<Text> listTexts = new List<Text>();
	private List<GameObject> listBgClick = new List<GameObject>();
	/// <summary>
	/// Header letters start with Sunday, which matches the Sunday-first column order from GetDays.
	/// </summary>
	private String[] weekName = new String[7] {"D", "S", "T", "Q", "Q", "S", "S"};
	public GameObject grid;
	public GameObject itemD;
	public Text textHeader;
	private DateTime currentDate;
	private DateTime dateClick;
	private int monthCounter = DateTime.Now.Month;
	private int yearCounter = DateTime.Now.Year;
	public GameObject arrowLeft;
	public GameObject arrowRight;

	//Cores >>>>>>>>>
	public Color textWeek;
	public Color bgWeek;
	public Color textDay;
	public Color bgDay;
	public Color textDaySelect;
	public Color bgDaySelect;
	public Color dayPast;
	public Color daySunday;
	public Color dayToday;

  
	void Awake()
	{

	}

	// Use this for initialization
	void Start ()
	{
		GridLayoutGroup gridL = grid.GetComponent<GridLayoutGroup>();
		Rect rectGrid = grid.GetComponent<RectTransform>().rect;
		// Seven columns share the width left after six gaps, and seven rows cover the header row
		// plus six weeks. With a 700-wide grid and spacing 5, (700 - 30) / 7 = 95.7, which
		// truncates to 95.
		int width = (int)((rectGrid.width - (gridL.spacing.x * 6))/7);
		int height = (int)((rectGrid.height - (gridL.spacing.y * 6))/7);      
		gridL.cellSize = new Vector2(width, height);

       	currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
		InitCalendar();

		arrowLeft.GetComponent<Button> ().onClick.AddListener (() => { previousMonth(); });
		arrowRight.GetComponent<Button> ().onClick.AddListener(() => {nextMonth(); });
	}

	void InitCalendar()
	{
		// Cells are instantiated here, so InitCalendar must run only once or the grid gains extra
		// cells.
		CreateItensInGrid();
		ClearTexts();

		currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
		monthCounter = currentDate.Month;
		yearCounter = currentDate.Year;

		textHeader.text = GetMonthName(currentDate.Month) + " " + currentDate.Year;

		CreateCalendarList();
	}

	void CreateItensInGrid()
	{
		for (int i = 0; i < 7; i++)
		{
			// Header cells hide their BgClick child and get no click listener, so they cannot be
			// selected.
			GameObject weekClone = (GameObject) Instantiate(itemD, Vector3.zero,Quaternion.identity);
			weekClone.transform.SetParent(grid.transform);
            
			weekClone.transform.localScale = Vector3.one;
			weekClone.transform.localPosition = Vector3.zero;
			weekClone.GetComponent<Image>().color = bgWeek;
			weekClone.transform.FindChild("BgClick").gameObject.SetActive(false);
			Text txtWeekC =  weekClone.GetComponentInChildren<Text>();
            txtWeekC.text = weekName[i];
			txtWeekC.color = textWeek;
		}

		// 42 cells give six rows of seven. That fits a 31-day month starting on Saturday, which
		// uses offset 6 + 31 = 37 cells.
		for(int i = 0; i < 42; i++)
		{
			GameObject clone = (GameObject) Instantiate(itemD, Vector3.zero,Quaternion.identity);
			clone.name = (i+1).ToString();
			clone.transform.SetParent (grid.transform);
			// clone is declared inside the loop, so each listener captures its own cell.
			clone.GetComponent<Button>().onClick.AddListener(() => { ClickItem(clone); });            
			clone.transform.localScale = Vector3.one;
			clone.transform.localPosition = Vector3.zero;
			clone.GetComponent<Image>().color = bgDay;


			Text text = clone.transform.FindChild("Text").GetComponent<Text>();
			text.color = textDay;
			listTexts.Add(text);
			GameObject bgClick = clone.transform.FindChild("BgClick").gameObject;
			bgClick.GetComponent<Image>().color = bgDaySelect;
			listBgClick.Add(bgClick);
		}
	}

	void ClearTexts()
	{
		for (int i = 0; i < listTexts.Count; i++)
		{
			listTexts[i].color = textDay;
			listTexts[i].text = null;
			listBgClick[i].SetActive(false);
		}
	}

	/// <summary>
	/// Maps a weekday to a 1-based column with Sunday first; CreateCalendarList subtracts one from
	/// it to get the starting cell index.
	/// </summary>
	int GetDays(DayOfWeek day)
	{
		switch (day)
		{
		case DayOfWeek.Sunday:
			return 1;
		case DayOfWeek.Monday:
			return 2;
		case DayOfWeek.Tuesday:
			return 3;
		case DayOfWeek.Wednesday:
			return 4;
		case DayOfWeek.Thursday:
			return 5;
		case DayOfWeek.Friday:
			return 6;
		case DayOfWeek.Saturday:
			return 7;
		default:
			throw new Exception("Unexpected DayOfWeek: " + day);
		}
	}

	string GetMonthName(int month)
	{
		switch (month)
		{
		case 1:
			return EvviRelLocale.Instance.Value["monthJanuary"];
		case 2:
			return EvviRelLocale.Instance.Value["monthFebruary"];
		case 3:
			return EvviRelLocale.Instance.Value["monthMarch"];
		case 4:
			return EvviRelLocale.Instance.Value["monthApril"];
		case 5:
			return EvviRelLocale.Instance.Value["monthMay"];
		case 6:
			return EvviRelLocale.Instance.Value["monthJune"];
		case 7:
			return EvviRelLocale.Instance.Value["monthJuly"];
		case 8:
			return EvviRelLocale.Instance.Value["monthAugust"];
		case 9:
			return EvviRelLocale.Instance.Value["monthSeptember"];
		case 10:
			return EvviRelLocale.Instance.Value["monthOctober"];
		case 11:
			return EvviRelLocale.Instance.Value["monthNovember"];
		case 12:
			return EvviRelLocale.Instance.Value["monthDecember"];
		default:
			throw new Exception("Mes invalido");
		}
	}

	void CreateCalendarList()
	{
		// The left arrow is hidden only while the current month of the current year is shown.
		if (yearCounter == DateTime.Now.Year)
		{
			if (monthCounter == DateTime.Now.Month)
			{
                arrowLeft.SetActive(false);
			}
			else
			{
                arrowLeft.SetActive(true);
			}    
		}
		else
		{
			arrowLeft.SetActive(true);
		}
		DateTime dt = currentDate;
		// For a month whose 1st is a Wednesday, GetDays returns 4 and the offset becomes 3, so day
		// 1 lands in the fourth day cell.
		int startingDayOfWeek = GetDays(dt.DayOfWeek);
		int offset = 0;
		if (startingDayOfWeek > 0)
		{
			offset = startingDayOfWeek - 1;
		}
		else
		{
			offset = startingDayOfWeek;
		}
		// Steps forward one day at a time until the month changes, writing each day number into
		// consecutive cells.
		while (dt.Month == currentDate.Month)
		{
			ValidateBtn(listTexts[offset], listBgClick[offset], dt);
			listTexts[offset].text = dt.Day.ToString();
			dt = dt.AddDays(1);
			offset++;
		}
	}
  
	/// <summary>
	/// The checks run in order and later matches override earlier colors: Sunday, then past days of
	/// the current month, then today, then the selected date. A selected day therefore always shows
	/// as selected.
	/// </summary>
	void ValidateBtn(Text label, GameObject bg, DateTime curDisplay)
	{
		if (curDisplay.Date.DayOfWeek.ToString() == "Sunday")
		{
			label.color = daySunday;
		}
		if (DateTime.Now.Year == curDisplay.Date.Year && DateTime.Now.Month == curDisplay.Date.Month)
		{
			if (curDisplay.Date.Day < DateTime.Now.Day)
			{
				label.color = dayPast;
			}
		}
		if (DateTime.Now.Date == curDisplay.Date)
		{
			label.color = dayToday;
			bg.SetActive(false);
		}
		if (dateClick.Date == curDisplay.Date)
		{
			label.color = textDaySelect;
			bg.SetActive(true);
		}
	}
  
	public void nextMonth()
	{
        monthCounter++;
        if(monthCounter > 12)
            {
            monthCounter = 1;
            yearCounter++;
        }
      textHeader.text = GetMonthName(monthCounter) + " " + yearCounter;
       ClearTexts();

        currentDate = new DateTime(yearCounter, monthCounter, 1);
        CreateCalendarList();

    }

    public void previousMonth()
    {
        monthCounter--;
        if (monthCounter < 1)
        {
            monthCounter = 12;
            yearCounter--;
        }
        textHeader.text = GetMonthName(monthCounter) + " " + yearCounter;
        ClearTexts();
        currentDate = new DateTime(yearCounter, monthCounter, 1);
        CreateCalendarList();
    }

    /// <summary>
    /// Reads the day number back from the clicked cell's label and combines it with the shown month
    /// and year. In the current month, days before today are ignored, while other months accept any
    /// day. A valid pick redraws the grid so the new selection is highlighted.
    /// </summary>
    public void ClickItem(GameObject go)
    {
        Text labelc = go.transform.FindChild("Text").GetComponent<Text>();
        if(labelc.text != string.Empty)
        {
            int intYnowc = yearCounter;
            int intMnowc = monthCounter;
            int intDnowc = int.Parse(labelc.text);
            if(DateTime.Now.Year == intYnowc && DateTime.Now.Month == intMnowc)
            {
                if(intDnowc >= DateTime.Now.Day)
                {
                    dateClick = new DateTime(intYnowc, intMnowc, intDnowc);
                    Debug.Log(intYnowc + " " + intMnowc + " " + intDnowc);
                    ClearTexts();
                    CreateCalendarList();
                }
            }
            else
            {
                dateClick = new DateTime(intYnowc, intMnowc, intDnowc);
                Debug.Log(intYnowc + " " + intMnowc + " " + intDnowc);
                ClearTexts();
                CreateCalendarList();
            }

        }

    }
}
